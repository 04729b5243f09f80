using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.Import;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.UI.Controllers.ConfigurationProcessings;
using FenteTia.CutOpening.UI.ViewModels.Configurations;
using FenteTia.CutOpening.UI.ViewModels.InterferenceCategories;
using FenteTia.CutOpening.UI.ViewModels.OpeningSymbols;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;

namespace FenteTia.CutOpening.Tests.Openings
{
    /// <summary>
    /// The openings manager's buttons on example/openings.xml, through the core controller as the window's commands call it:
    /// the window's data loaded as LoadData does (configuration of the edition, opening symbols of the shipped library).
    /// </summary>
    public class OpeningsJobTests
    {
        private readonly Document _doc;
        private readonly CoreController _core;
        private readonly ConfigurationSet _config;

        public OpeningsJobTests() => (_doc, _core, _config) = Open();

        /// <summary>The model opened, and the window's data loaded as LoadData does.</summary>
        private static (Document, CoreController, ConfigurationSet) Open()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            Document doc = app.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "openings.xml"));
            var docH = new DocumentContainer(new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) });
            string library = LibraryLocationCutOpening.GetLibraryLocation(doc);
            // As Core sets it before a command starts.
            ConfigAppDomain.SetComponentLibaryPath(LibraryUtilities.GetInstalledLibraryLocation(CurrentPackage.ComponentLibraryLocation));
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            var symbols = new OpeningsSymbolsSelectionViewModel(docH, null, new EventAggregator(), library, core);
            symbols.LoadData().Wait();
            return (doc, core, new ConfigurationSet(docH, ConfigSelectionViewModelProvider.Provide(new EventAggregator()).SelectedItem, symbols.Config));
        }

        private Category Cat(BuiltInCategory c) => _doc.Settings.Categories.get_Item(c);

        /// <summary>Ducts and pipes through walls and floors chosen in the categories window (as the window's command applies them), then Search.</summary>
        private List<IInterferenceResult> Search()
        {
            ClashCollectionController clash = _core.ClashController;
            var vm = new InterferenceSettingsViewModel(_core.DocH, new EventAggregator(), clash.GetCutting(), clash.GetHost(),
                clash.GetCuttingDocuments(), clash.GetHostDocuments(), clash.GetClashCommonSetting());
            vm.ViewLoaded();
            var chosen = new[] { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors }.Select(Cat).ToList();
            vm.CuttingCategoriesVm.Items.Concat(vm.HostCategoriesVm.Items).ToList().ForEach(i => i.IsSelected = chosen.Contains(i.Cat));
            clash.SetCutting(vm.GetCutting());
            clash.SetHost(vm.GetHost());
            return _core.RunInterference().ToList();
        }

        private List<IInterferenceResult> Insert()
        {
            _core.AnalyzeInterferenceResult(Search(), _config);
            return _core.InsertOpenings(_core.OpeningsCollection.AllInterferencePairs().FindAllNew(), _config);
        }

        [Fact]
        public void SearchFindsTheDuctInTheWallAndThePipeInTheFloorOnly()
        {
            var found = Search().Select(r => (r.Cutter.E.Id.Value, r.Host.E.Id.Value)).OrderBy(p => p.Item1);

            Assert.Equal(new[] { (7L, 5L), (8L, 6L) }, found);
        }

        [Fact]
        public void SearchWithNoCategorySelectedFindsNothing()
        {
            _core.SetSelectedCategories(new List<Category>(), new List<Category>());

            Assert.Empty(_core.RunInterference());
        }

        [Fact]
        public void InsertPlacesOpeningsOfTheCrossingsSizesWithTheirData()
        {
            List<IInterferenceResult> inserted = Insert();

            FamilyInstance rect = Of(inserted, 7).Insert.E as FamilyInstance, round = Of(inserted, 8).Insert.E as FamilyInstance;
            Assert.Equal(("M_Rectangular Face Opening", 5L), (rect.Symbol.FamilyName, rect.Host.Id.Value));
            Assert.Equal(("M_Round Face Opening", 6L), (round.Symbol.FamilyName, round.Host.Id.Value));
            // The duct's section and the wall's width, the pipe's diameter and the floor's thickness; the configuration's 1 in gap.
            Assert.Equal(new[] { 1.312336, 0.984252, 0.656168, 0.083333 }, new[] { "Width_Computed", "Height_Computed", "Depth_Computed", "Cut Offset" }.Select(n => Math.Round(Value(rect, n), 6)));
            Assert.Equal(new[] { 0.328084, 0.656168, 0.083333 }, new[] { "Diameter_Computed", "Depth_Computed", "Cut Offset" }.Select(n => Math.Round(Value(round, n), 6)));
            // At the crossing, on the face the element comes in by.
            Assert.True(Point(rect).IsAlmostEqualTo(new XYZ(9.84252, -0.328084, 6.56168)) && Point(round).IsAlmostEqualTo(new XYZ(16.4042, 13.12336, 9.186352)));
            Assert.Equal(("Level 1", "Walls", "Default Configuration"), (Text(rect, "Opening Level"), Text(rect, "Host Category"), Text(rect, "Insertion Configuration")));
            Assert.NotEqual(Text(rect, "Opening Mark"), Text(round, "Opening Mark"));
            Assert.Equal(new[] { 6.069554, 6.56168, 7.053806 }, new[] { "Opening Bottom Elevation", "Opening Elevation", "Opening Top Elevation" }.Select(n => Math.Round(Value(rect, n), 6)));
            // Their records, stored on them, read back as inserted openings.
            Assert.All(Revise(), i => Assert.Equal(AnalysisCategory.Inserted, i.AnalysisResult.Category));
        }

        [Fact]
        public void AddMissingSettingsLetsTheConfigurationPlaceACrossingItLacked()
        {
            // Configurations apply in the Pro edition; an empty one has no settings for the duct.
            GlobalParametersOpenings.AppVersion = AppVersionLevel.Pro;
            try
            {
                var empty = new ConfigurationVM();
                _core.AnalyzeInterferenceResult(Search(), new ConfigurationSet(_core.DocH, empty, _config.SymbolsConfig));
                List<IInterferenceResult> lacking = _core.OpeningsCollection.AllInterferencePairs();
                Assert.All(lacking, i => Assert.Equal(AnalysisCategory.InvalidConfigurationStructure, i.AnalysisResult.Category));

                ConfigurationVM added = new ConfigurationViewModelController(_core).AddMissingSettingsForElements(empty, lacking);
                _core.ClearAll();
                _core.AnalyzeInterferenceResult(Search(), new ConfigurationSet(_core.DocH, added, _config.SymbolsConfig));

                Assert.All(_core.OpeningsCollection.AllInterferencePairs(), i => Assert.Equal(AnalysisCategory.NewOpening, i.AnalysisResult.Category));
            }
            finally
            {
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Free;
            }
        }

        private static double Value(Element e, string name) => e.LookupParameter(name).AsDouble();

        private static string Text(Element e, string name) => e.LookupParameter(name).AsString();

        private static XYZ Point(Element e) => ((LocationPoint)e.Location).Point;

        /// <summary>As Revise does: the openings stored in the document, read back and checked for changes.</summary>
        private List<IInterferenceResult> Revise()
        {
            _core.ClearAll();
            return _core.IdentifyChanges(_core.CollectCurrentInterferenceResultItems(), _config);
        }

        private static IInterferenceResult Of(List<IInterferenceResult> items, long cutter) => items.Single(i => i.Cutter.E?.Id.Value == cutter);

        [Fact]
        public void MovedDuctIsFoundOnReviseAndAcceptMovesItsOpening()
        {
            // A configuration that checks the crossing elements (the free one does not).
            _config.MainConfig.MainSettings.CheckCuttingElementsPresence = true;
            Element opening = Of(Insert(), 7).Insert.E;
            ElementTransformUtils.MoveElement(_doc, new ElementId(7), new XYZ(1, 0, 0.5));

            IInterferenceResult changed = Of(Revise(), 7);
            Assert.Equal((AnalysisCategory.AlteredOpening, AnalysisSubgroup.CuttingGeometryAltered), (changed.AnalysisResult.Category, changed.AnalysisResult.Subgroup));
            _core.AgreeWithChanges(new List<IInterferenceResult> { changed }, _config);

            Assert.True(Point(opening).IsAlmostEqualTo(new XYZ(10.84252, -0.328084, 7.06168)));
            Assert.Equal(AnalysisCategory.Inserted, Of(Revise(), 7).AnalysisResult.Category);
        }

        [Fact]
        public void UndoPutsAnOpeningMovedByHandBack()
        {
            Element opening = Of(Insert(), 7).Insert.E;
            ElementTransformUtils.MoveElement(_doc, opening.Id, new XYZ(1, 0, 0));

            IInterferenceResult changed = Of(Revise(), 7);
            Assert.Equal(AnalysisSubgroup.PositionChanged, changed.AnalysisResult.Subgroup);
            _core.UndoChanges(new List<IInterferenceResult> { changed }, _config);

            Assert.True(Point(opening).IsAlmostEqualTo(new XYZ(9.84252, -0.328084, 6.56168)));
        }

        [Fact]
        public void DeleteInvalidRemovesTheOpeningOfADeletedDuct()
        {
            _config.MainConfig.MainSettings.CheckCuttingElementsPresence = true;
            Element opening = Of(Insert(), 7).Insert.E;
            _doc.Delete(new ElementId(7));

            IInterferenceResult invalid = Revise().Single(i => i.Insert.E.Id == opening.Id);
            Assert.Equal(AnalysisSubgroup.NoCuttingGeometry, invalid.AnalysisResult.Subgroup);
            _core.DeleteItems(new List<IInterferenceResult> { invalid });

            Assert.Null(_doc.GetElement(opening.Id));
        }

        [Fact]
        public void ShapeChangedInTheGridSwapsTheOpeningsFamilyAndSize()
        {
            Insert();
            IInterferenceResult item = Of(Revise(), 8);
            var opening = (FamilyInstance)item.Insert.E;

            _core.ParameterOnBeginChanged(item.Insert, OpeningShapeParamFactory.Construct(_core.DocH), OpeningShape.Rectangular);

            // The pipe's round opening made a square of its diameter, then changed back.
            Assert.Equal("M_Rectangular Face Opening", opening.Symbol.FamilyName);
            Assert.Equal(new[] { 0.328084, 0.328084 }, new[] { "Width_Computed", "Height_Computed" }.Select(n => Math.Round(Value(opening, n), 6)));
            Assert.Null(opening.LookupParameter("Diameter_Computed"));
            _core.ParameterOnBeginChanged(item.Insert, OpeningShapeParamFactory.Construct(_core.DocH), OpeningShape.Circular);
            Assert.Equal(("M_Round Face Opening", 0.328084), (opening.Symbol.FamilyName, Math.Round(Value(opening, "Diameter_Computed"), 6)));
        }

        private static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

        /// <summary>Answers the next file dialog with <paramref name="path"/>, as the user would: the name typed, then OK.</summary>
        private static void AnswerFileDialog(string path)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                if (dialog != null)
                {
                    timer.Stop();
                    Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    dialog.AcceptButton.PerformClick();
                }
            };
            timer.Start();
        }

        [Fact]
        public void ExportedOpeningsImportIntoTheModelWithoutThem()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Insert();
            AnswerFileDialog(file);
            _core.ExportOpenings(Revise().FindAll(x => x.IsInserted()));

            (Document other, CoreController core, ConfigurationSet config) = Open();
            AnswerFileDialog(file);
            ImportRequestResult request = core.RequestImportOpenings(config);
            core.ImportOpenings(config, request.Items.FindAllImportNew());
            File.Delete(file);

            Assert.Equal(Openings(_doc), Openings(other));
        }

        private static IEnumerable<string> Openings(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Select(o => $"{o.Symbol.FamilyName} {o.Host.Id} {Point(o)} {Value(o, "Depth_Computed")} {Value(o, "Cut Offset")}").OrderBy(x => x);
    }
}
