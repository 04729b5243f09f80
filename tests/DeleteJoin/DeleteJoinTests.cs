using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.UI.ViewModels.Configurations;
using FenteTia.CutOpening.UI.ViewModels.OpeningSymbols;
using FenteTia.ElementExtentions;
using FenteTia.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace FenteTia.CutOpening.Tests.DeleteJoin
{
    /// <summary>
    /// The delete and join/unjoin commands from Start(), as Core calls it behind the licence check, on a model file (a wall
    /// crossed by three ducts, two side by side) after the openings manager's insert, with one opening of the older tool
    /// and its stored pair beside them.
    /// </summary>
    public class DeleteJoinTests : IDisposable
    {
        private readonly UIApplication _uiApp;
        private readonly Document _doc;
        private readonly List<Element> _openings;
        private readonly FamilyInstance _legacy;
        private readonly List<System.Windows.Forms.Timer> _answering = new List<System.Windows.Forms.Timer>();

        /// <summary>Stops the answers no message box has come for.</summary>
        public void Dispose() => _answering.ForEach(t => t.Dispose());

        public DeleteJoinTests()
        {
            var app = new Application();
            _doc = app.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "DeleteJoin", "openings.xml"));
            _uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(_doc) };
            // As the openings manager loads its data and inserts.
            string library = LibraryLocationCutOpening.GetLibraryLocation(_doc);
            ConfigAppDomain.SetComponentLibaryPath(Path.GetDirectoryName(library));
            var docH = new DocumentContainer(_uiApp);
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            var symbols = new OpeningsSymbolsSelectionViewModel(docH, null, new EventAggregator(), library, core);
            symbols.LoadData().Wait();
            var config = new ConfigurationSet(docH, ConfigSelectionViewModelProvider.Provide(new EventAggregator()).SelectedItem, symbols.Config);
            core.SetSelectedCategories(new List<Category> { _doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { _doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            core.AnalyzeInterferenceResult(core.RunInterference().ToList(), config);
            _openings = core.InsertOpenings(core.OpeningsCollection.AllInterferencePairs().FindAllNew(), config).Select(i => i.Insert.E).ToList();
            // The older tool's opening, known by the pairs stored in the document (for the third duct, 7, in the wall, 4).
            _legacy = new FamilyInstance(_doc, ((FamilyInstance)_openings[2]).Symbol, new XYZ(30, -0.33, 6.5));
            ElementPairCollection.SavePairs(_doc, new List<ElementPair> { new ElementPair(_doc.GetElement(new ElementId(7)), _doc.GetElement(new ElementId(4))) { GUID = _legacy.UniqueId } });
        }

        private IEnumerable<long> Remaining => new FilteredElementCollector(_doc).OfClass(typeof(FamilyInstance)).Select(e => e.Id.Value).OrderBy(i => i);

        private void Select(params Element[] elements) => _uiApp.ActiveUIDocument.Selection.SetElementIds(elements.Select(e => e.Id).ToList());

        /// <summary>Presses <paramref name="answer"/> on the next message box, as the user would; gives its caption.</summary>
        private List<string> Answer(DialogResult answer)
        {
            var captions = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            _answering.Add(timer);
            timer.Tick += (s, e) =>
            {
                foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    timer.Stop();
                    captions.Add(box.Text);
                    box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer.ToString()).PerformClick();
                }
            };
            timer.Start();
            return captions;
        }

        [Fact]
        public void DeleteStopsAtTheLicenceCheckAndOnNo()
        {
            string message = null;
            List<string> passed = Answer(DialogResult.Yes);
            new cDeleteAllOpenings().Execute(new ExternalCommandData(_uiApp), ref message, new ElementSet());
            Dispose();
            Assert.Empty(passed);
            Assert.Equal(4, Remaining.Count());

            Answer(DialogResult.No);
            Assert.Equal(Result.Failed, new cDeleteAllOpenings { UiApp = _uiApp }.Start());

            Assert.Equal(4, Remaining.Count());
            Assert.Single(ElementPairCollection.ReadElementPairCollectionForDocument(_doc));
        }

        [Fact]
        public void DeleteAllRemovesEveryOpeningAndTheStoredPairs()
        {
            List<string> asked = Answer(DialogResult.Yes);

            Assert.Equal(Result.Succeeded, new cDeleteAllOpenings { UiApp = _uiApp }.Start());

            Assert.Equal(new[] { Mui.CutOpeningMui.GetString("cDeleteAllOpenings") }, asked);
            Assert.Empty(Remaining);
            Assert.Null(ElementPairCollection.ReadElementPairCollectionForDocument(_doc));
        }

        [Fact]
        public void DeleteInViewRemovesOnlyTheOpeningsVisibleInTheActiveView()
        {
            _doc.ActiveView.IsolateElementsTemporary(new List<ElementId> { _openings[0].Id, _legacy.Id });
            Answer(DialogResult.Yes);

            Assert.Equal(Result.Succeeded, new cDeleteInViewOpenings { UiApp = _uiApp }.Start());

            Assert.Equal(new[] { _openings[1].Id.Value, _openings[2].Id.Value }, Remaining);
        }

        [Fact]
        public void DeleteSelectedRemovesOnlyTheSelection()
        {
            Select(_openings[1]);
            Answer(DialogResult.Yes);

            Assert.Equal(Result.Succeeded, new cDeleteSelectedOpenings { UiApp = _uiApp }.Start());

            Assert.Equal(new[] { _openings[0].Id.Value, _openings[2].Id.Value, _legacy.Id.Value }, Remaining);
            // The older tool's opening is left, and so is its stored pair.
            Assert.Single(ElementPairCollection.ReadElementPairCollectionForDocument(_doc));
        }

        [Fact]
        public void EmptySelectionGivesTheMessageAndDeletesNothing()
        {
            List<string> shown = Answer(DialogResult.OK);

            Assert.Equal(Result.Failed, new cDeleteSelectedOpenings { UiApp = _uiApp }.Start());

            Assert.Single(shown);
            Assert.Equal(4, Remaining.Count());
        }

        /// <summary>Joins (or unjoins and joins again) the given openings as the Pro edition; gives the opening made.</summary>
        private FamilyInstance Join(params Element[] openings)
        {
            Select(openings);
            GlobalParametersOpenings.AppVersion = AppVersionLevel.Pro;
            try
            {
                Assert.Equal(Result.Succeeded, new cJoinUnjoinOpenings { UiApp = _uiApp }.Start());
            }
            finally
            {
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Free;
            }

            return (FamilyInstance)_doc.GetElement(new ElementId(Remaining.Last()));
        }

        private static double Width(Element e) => Math.Round(e.LookupParameter("Width_Computed").AsDouble(), 6);

        [Fact]
        public void JoinOfTwoOpeningsInOneWallGivesOneCoveringBoth()
        {
            FamilyInstance joined = Join(_openings[0], _openings[1]);

            Assert.Equal(new[] { _openings[2].Id.Value, _legacy.Id.Value, joined.Id.Value }, Remaining);
            // From the left side of the first duct (7.545932) to the right side of the second (10.498688).
            Assert.Equal(2.952756, Width(joined));
            Assert.True(new XYZ(9.02231, -0.328084, 6.56168).IsAlmostEqualTo(((LocationPoint)joined.Location).Point));
            Assert.Equal(2, new ClashResultSchemaProvider().Provide().GetInfo(joined).SubElements.Count);
        }

        [Fact]
        public void JoinUnjoinOnAJoinedOpeningSplitsItBack()
        {
            double[] widths = { Width(_openings[0]), Width(_openings[1]) };
            FamilyInstance joined = Join(_openings[0], _openings[1]);

            Join(joined);

            List<long> remaining = Remaining.ToList();
            Assert.Equal(4, remaining.Count);
            Assert.DoesNotContain(joined.Id.Value, remaining);
            Assert.Equal(widths, remaining.Skip(2).Select(id => Width(_doc.GetElement(new ElementId(id)))));
        }
    }
}
