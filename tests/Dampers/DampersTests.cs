using System.Data;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Extentions;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using Xunit;

namespace FenteTia.CutOpening.Tests.Dampers
{
    /// <summary>
    /// The fire-damper jobs on example/dampers (a duct through a wall, a duct through a floor, two damper types, a damper
    /// apart; report.html lists the two crossings), run from their commands' Start() as Core calls it behind the licence
    /// check.
    /// </summary>
    [Collection("Application data")]
    public class DampersTests
    {
        private readonly UIApplication _uiApp = new UIControlledApplication().UIApplication;
        private readonly Document _doc;

        public DampersTests()
        {
            _doc = _uiApp.Application.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Dampers", "model.xml"));
            _uiApp.ActiveUIDocument = new UIDocument(_doc);
        }

        private Element E(long id) => _doc.GetElement(new ElementId(id));

        /// <summary>Runs <paramref name="onForm"/> on each form of type <typeparamref name="T"/> the code opens; closes the other forms (messages).</summary>
        private static System.Windows.Forms.Timer Answer<T>(Action<T> onForm) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList()
                .ForEach(f => { if (f is T t) onForm(t); else f.Close(); });
            timer.Start();
            return timer;
        }

        [Fact]
        public void MappingCommandListsTheHostTypesAndOkStoresTheDamperChosenForTheWallType()
        {
            int rows = 0;
            using (Answer<FormDampersConfiguration>(form =>
            {
                rows = form.bidData.dataGridView.Rows.Count;
                DataRow wall = form.bidData.BidDataHolder.DT.Rows.Cast<DataRow>().Single(r => (string)r["Type"] == "Concrete 200");
                wall["Rectangular"] = form.bidData.MappingColumnsData.Single().ElementsForColumn.Single();
                form.bidData.ButtonOK.PerformClick();
            }))
            {
                Assert.Equal(Result.Succeeded, new cFireDumpersMappingConfig { UiApp = _uiApp }.Start());
            }

            Assert.Equal(2, rows);
            // The stored mapping picks the damper type for the wall's type and rectangular ducts, none for the floor's.
            MappingInfo mapping = MappingPersistance.ReadDampertMappingInfoForDocument(_doc);
            Assert.Equal(E(11), mapping.GetFamilySymbolByConfig(_doc, E(5), (int)ConnectorProfileType.Rectangular));
            Assert.Null(mapping.GetFamilySymbolByConfig(_doc, E(5), (int)ConnectorProfileType.Round));
            Assert.Null(mapping.GetFamilySymbolByConfig(_doc, E(7), (int)ConnectorProfileType.Rectangular));
        }

        [Fact]
        public void ReportPairsWithAMappedHostGetADamperInTheBrokenDuctThoseWithoutAreReportedAndSkipped()
        {
            ModelDataAnalyzerOld data = AnalyzeReport(MapWallTo(11));

            // The floor's type has no damper: its pair is reported as missing a mapping and left out.
            Assert.Equal(E(9), Assert.Single(data.MissingConfigs).CuttingElement.oElement);
            Assert.Equal(ExcludeReason.NoMappingInfo, data.MissingConfigs[0].ExcludeReason);

            PressOk(data, form =>
            {
                Assert.True(form.Visible);
                Assert.Equal(2, form.bidData.dataGridView.Rows.Count);
                // cFireDampers.Start() first looks for this form: a second start brings it to the front instead.
                Assert.True(FenteTia.Utilities.FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron(GlobalParametersOpenings.FormNameInsertModifyDampers));
            });

            FamilyInstance damper = Damper();
            Assert.Equal(E(11), damper.Symbol);
            Assert.True(((LocationPoint)damper.Location).Point.IsAlmostEqualTo(new XYZ(9.84252, 0, 6.56168)));
            Assert.Equal(3, _doc.Elements.OfType<Duct>().Count());
            Assert.Equal(16.4042 - 3.28084, ((Duct)E(9)).Line.Length, 6);
            // The damper's pair is stored in the document: the next run finds it.
            var next = new ModelDataAnalyzerOld(new CoBimCoreManager(_uiApp, false));
            next.ExtractExistingDampersFromDocument();
            Assert.Equal(damper.UniqueId, Assert.Single(next.InsertedPairs).GUID);
        }

        [Fact]
        public void AnInsertedDamperLiesAlongTheAngledDuctAndIsConnectedToBothItsPieces()
        {
            PressOk(AnalyzeReport(MapWallTo(11)));

            FamilyInstance damper = Damper();
            XYZ along = new XYZ(1, 1, 0).Normalize();
            Assert.All(damper.MEPModel.ConnectorManager.Connectors, c =>
            {
                Assert.True(c.CoordinateSystem.BasisZ.CrossProduct(along).IsZeroLength());
                // The piece joined there ends at the damper's end.
                Assert.True(Assert.Single(c.AllRefs).Origin.IsAlmostEqualTo(c.Origin));
            });
            Assert.Equal(_doc.Elements.OfType<Duct>().Where(d => d.Id != E(9).Id), DuctsOf(damper));
        }

        [Fact]
        public void AfterTheMappingChangesToAnotherDamperTypeTheUpdateGivesTheDamperThatTypeInTheSameDucts()
        {
            PressOk(AnalyzeReport(MapWallTo(11)));
            FamilyInstance damper = Damper();
            List<Duct> ducts = DuctsOf(damper);

            // The next run, with the report skipped, lists the damper placed; OK updates it to the type now mapped.
            MapWallTo(13);
            var data = new ModelDataAnalyzerOld(new CoBimCoreManager(_uiApp, false)) { ModelessDomainName = InsertModifyDampersShowManger.ModelessDomainName };
            data.ExtractExistingDampersFromDocument();
            PressOk(data);

            FamilyInstance updated = Damper();
            Assert.Equal(E(13), updated.Symbol);
            Assert.Equal(ducts, DuctsOf(updated));
            Assert.Equal(ElementChangeType.None, Assert.Single(data.InsertedPairs).PairStateType);
        }

        [Fact]
        public void AfterTheWallMovesTheUpdateTakesTheDamperToItAndTheNextRunFindsItInPlace()
        {
            PressOk(AnalyzeReport(MapWallTo(11)));
            ElementTransformUtils.MoveElement(_doc, E(5).Id, new XYZ(0, 1, 0));
            var data = new ModelDataAnalyzerOld(new CoBimCoreManager(_uiApp, false)) { ModelessDomainName = InsertModifyDampersShowManger.ModelessDomainName };
            data.ExtractExistingDampersFromDocument();
            PressOk(data);

            Assert.True(((LocationPoint)Damper().Location).Point.IsAlmostEqualTo(new XYZ(10.84252, 1, 6.56168)));
            // The next run, as the form opens, finds the damper where the last update left it.
            var next = new ModelDataAnalyzerOld(new CoBimCoreManager(_uiApp, false)) { ModelessDomainName = InsertModifyDampersShowManger.ModelessDomainName };
            next.ExtractExistingDampersFromDocument();
            Assert.True(new InsertModifyDampersShowManger(_uiApp).InitFormData("", next, MappingPersistance.ReadDampertMappingInfoForDocument(_doc), "report.html"));
            Assert.DoesNotContain(ElementChangeType.ChangePosition, Assert.Single(next.InsertedPairs).ChangeTypes);
        }

        /// <summary>The one damper placed by the job (12 stands apart, in no duct).</summary>
        private FamilyInstance Damper() => Assert.Single(_doc.Elements.OfType<FamilyInstance>().Where(f => f.Id != new ElementId(12)));

        /// <summary>The ducts joined to the damper's connectors, by id.</summary>
        private static List<Duct> DuctsOf(FamilyInstance damper) =>
            damper.MEPModel.ConnectorManager.Connectors.SelectMany(c => c.AllRefs).Select(c => c.Owner).OfType<Duct>().OrderBy(d => d.Id).ToList();

        /// <summary>Stores the damper mapping: the wall's type gets the damper type <paramref name="damperType"/> for rectangular ducts.</summary>
        private MappingInfo MapWallTo(long damperType)
        {
            MappingElementInfo wallType = MappingElementInfo.CreateMappingElementInfo(new FenteTia.ElementExtentions.ElementInfoCS(E(4)));
            wallType.mappedTo = MappingElementInfo.CreateMappingElementsInfo(ConnectorProfileType.Rectangular, new List<Element> { E(damperType) });
            using (var t = new Transaction(_doc, "mapping"))
            {
                t.Start();
                MappingPersistance.WriteElementPairCollectionForDocument(_doc, new MappingInfo(new List<MappingElementInfo> { wallType }));
                t.Commit();
            }

            return MappingPersistance.ReadDampertMappingInfoForDocument(_doc);
        }

        /// <summary>
        /// cFireDampers.Start() names the report window (WPF: it can't be loaded under Mono), and the window's parser reads
        /// the report through a WebBrowser that loads no HTML under Mono: the steps are run as Start() and the window's
        /// analysis join them, on the report's two rows as the parser makes them.
        /// </summary>
        private ModelDataAnalyzerOld AnalyzeReport(MappingInfo mapping)
        {
            TaskExecutor.SetModellesTaskExecutor(InsertModifyDampersShowManger.EnqueueTask, InsertModifyDampersShowManger.ModelessDomainName);
            var data = new ModelDataAnalyzerOld(new CoBimCoreManager(_uiApp, false)) { ModelessDomainName = InsertModifyDampersShowManger.ModelessDomainName };
            data.ExtractExistingDampersFromDocument();
            data.ReadPairs = new List<ElementPair> { new ElementPair(E(8), E(5)), new ElementPair(E(9), E(7)) };
            data.MissingConfigs = new List<ElementPair>();
            List<ElementPair> a = new List<ElementPair>(), b = new List<ElementPair>(), c = new List<ElementPair>(), d = new List<ElementPair>();
            data.FilterReadPairsByAlreadyInsertedForHtmRead();
            data.FilterCuttingElementsByCategory(ref b, new List<long> { (long)BuiltInCategory.OST_DuctCurves });
            data.FilterLinkedCuttingElements(ref b);
            mapping.CheckElementsForAvailableMapping(data.ReadPairs, data.MissingConfigs);
            data.RemoveElementsFromReadPairs(data.MissingConfigs);
            data.AnalyzeHtmlDataForReport(ref a, ref b, ref c, ref d);
            new[] { a, b, c, d }.ToList().ForEach(data.RemoveElementsFromReadPairs);
            data.CalculateInitialInsertionPoints(data.ReadPairs, ref d);
            data.RemoveElementsFromReadPairs(d);
            return data;
        }

        /// <summary>
        /// Opens the dampers form on <paramref name="data"/> and the stored mapping as cFireDampers does, runs
        /// <paramref name="onShown"/> on it, presses OK (which queues the job) and lets the next idle time run the job.
        /// </summary>
        private void PressOk(ModelDataAnalyzerOld data, Action<FormInsertModifyDampers> onShown = null)
        {
            var manager = new InsertModifyDampersShowManger(_uiApp);
            Assert.True(manager.InitFormData("", data, MappingPersistance.ReadDampertMappingInfoForDocument(_doc), "report.html"));
            Assert.Equal(Result.Succeeded, manager.ShowInsertModifyOpeningsForm());
            FormInsertModifyDampers form = manager.formInserModify;
            using (Answer<FormInsertModifyDampers>(f => { }))
            {
                _uiApp.RaiseIdling();
                onShown?.Invoke(form);
                form.bidData.ButtonOK.PerformClick();
                _uiApp.RaiseIdling();
                form.Close();
            }
        }
    }
}
