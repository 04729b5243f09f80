using System.Data;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using Autodesk.Revit.DB.Mechanical;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Structural.Forms.OpeningInterferenceReader;
using FenteTia.CutOpening.Structural.Forms.StructuralOpenings;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.Revit.Extentions.BIDGUI.CommandsController;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.ElementExtentions;
using Xunit;

namespace FenteTia.CutOpening.Tests.Structural
{
    /// <summary>The WinForms forms of FenteTia.CutOpening.Structural opened (under Xvfb) over a stand-in document, showing its rows.</summary>
    [Collection("Application data")]
    public class FormsTests
    {
        private readonly Document _doc = new Document();
        private readonly UIApplication _uiApp;

        public FormsTests()
        {
            _uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(_doc) };
        }

        private FamilySymbol NewDamperType(string name) =>
            new FamilySymbol(new Family(_doc, _doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctAccessory), "Fire Damper"), name);

        [Fact]
        public void DamperMappingFormListsHostTypesWithTheirSavedDamper()
        {
            var concrete = new WallType(_doc, "Concrete 200");
            new WallType(_doc, "Brick 120");
            FamilySymbol damper = NewDamperType("D200");
            List<MappingElementInfo> choices = MappingElementInfo.CreateMappingElementsInfo(ConnectorProfileType.Round, new List<Element> { damper });
            MappingElementInfo concreteEntry = MappingElementInfo.CreateMappingElementInfo(new ElementInfoCS(concrete));
            concreteEntry.mappedTo = new List<MappingElementInfo> { choices[0] };
            using (var t = new Transaction(_doc, "mapping"))
            {
                t.Start();
                MappingPersistance.WriteElementPairCollectionForDocument(_doc, new MappingInfo(new List<MappingElementInfo> { concreteEntry }));
                t.Commit();
            }

            using (var form = new FormDampersConfiguration())
            {
                var bidData = form.bidData;
                bidData.MappingColumnsData = new List<MappingColumnData> { new MappingColumnData(new DataColumn("Round", typeof(MappingElementInfo)), choices) };
                bidData.DocumentHolder = new DocumentContainer(_uiApp, false);
                bidData.BidDataHolder.DocumentHolder = bidData.DocumentHolder;
                bidData.BidDataHolder.FormDefaultGrouping = GlobalParametersOpenings.DefaultInitialDampersConfigurationGrouping();
                bidData.BidDataHolder.FormDefaultParameters = GlobalParametersOpenings.DefaultInitialDampersConfigurationParameters();
                bidData.InitializeCommandsManager(new BidDataMenuCommands_DampersConfiguration(bidData));
                bidData.BidDataHolder.AllElements = ElementInfoCS.ConvertElementsToElementInfoCSList(_doc,
                    _doc.Elements.OfType<HostObjAttributes>().Cast<Element>().ToList());
                bidData.BidDataHolder.BuildTable();
                bidData.AddDampersConfigurationColumnsAndFillInitialData(MappingPersistance.ReadDampertMappingInfoForDocument(_doc));
                bidData.UpdateTree();

                form.Show();
                System.Windows.Forms.Application.DoEvents();

                Assert.Equal(2, bidData.dataGridView.Rows.Count);
                DataGridViewRow concreteRow = bidData.dataGridView.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Type"].Value == "Concrete 200");
                Assert.Equal(choices[0], concreteRow.Cells["Round"].Value);

                // OK keeps the mapping in the document: the brick type now gets the damper too, the concrete one keeps it.
                DataRow brick = bidData.BidDataHolder.DT.Rows.Cast<DataRow>().Single(r => (string)r["Type"] == "Brick 120");
                brick["Round"] = choices[0];
                form.bidData_OkClick(form, EventArgs.Empty);
                MappingInfo saved = MappingPersistance.ReadDampertMappingInfoForDocument(_doc);
                Assert.Equal(new[] { "Brick 120", "Concrete 200" }, saved.MappingElementsInfo.Select(m => m.Type).OrderBy(t => t));
                Assert.All(saved.MappingElementsInfo, m => Assert.Equal("D200", Assert.Single(m.mappedTo).Type));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        /// <summary>Two ducts crossing a wall, as pairs of the grid; the grid is filled as the forms' show managers fill it.</summary>
        private int ShowPairs(Form form, UcBidData bidData, ModelDataAnalyzerOld coData, bool byHost, BidDataCommandsController commands)
        {
            bidData.InitializeCommandsManager(commands);
            var wall = new Wall(_doc, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0)), 1);
            var pairs = new[] { 5.0, 12.0 }.Select(x =>
                new ElementPair(new Duct(_doc, Line.CreateBound(new XYZ(x, -5, 3), new XYZ(x, 5, 3)), ConnectorProfileType.Rectangular, 1, 0.5), wall)).ToList();
            bidData.ITreeViewController = byHost ? new TreeViewControllerOpeningsByHostElement(bidData) : new TreeViewControllerOpeningsByCuttingElement(bidData);
            ShowPairsIn(form, bidData, coData, pairs);
            int rows = bidData.dataGridView.Rows.Count;
            // The form's grid commands are in the grid's context menu under their names.
            Assert.Contains(GlobalConstants.menuItemCopyToClipboard, bidData.CommandsController.contextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name));
            form.Close();
            return rows;
        }

        private void ShowPairsIn(Form form, UcBidData bidData, ModelDataAnalyzerOld coData, List<ElementPair> pairs)
        {
            coData.InsertedPairs = pairs;
            bidData.DocumentHolder = coData.DocManager.DocH;
            bidData.BidDataHolder.DocumentHolder = bidData.DocumentHolder;
            bidData.BidDataHolder.HiddenColumns = new List<string> { GlobalParametersOpenings.ColumnNamePairGuid, "COPseudoUID" };
            bidData.BidDataHolder.FormDefaultGrouping = GlobalParametersOpenings.DefaultInitialGrouping();
            bidData.BidDataHolder.FormDefaultParameters = GlobalParametersOpenings.DefaultInitialStructuralOpeningsParameters();
            bidData.BidDataHolder.AddAdditionalDataForTable = TableBuilderExtensions.AddStructuralOpeningsData;
            bidData.ITreeViewController ??= new TreeViewControllerOpeningsByCuttingElement(bidData);
            bidData.InitializeContentControllers(false, false, false, "", "", "");
            bidData.BidDataHolder.AllElements = pairs.ConvertElementPairsToElementInfoCSList(_doc);
            bidData.BidDataHolder.BuildTable();
            bidData.UpdateTree();
            form.Show();
            System.Windows.Forms.Application.DoEvents();
        }

        [Fact]
        public void OpeningFormsShowARowForEachElementOfEachPair()
        {
            var coBim = new CoBimCoreManager(_uiApp, false);
            using (var structural = new FormStructuralOpenings())
            {
                structural.bidData.COData = new ModelDataAnalyzerOld(coBim);
                Assert.Equal(4, ShowPairs(structural, structural.bidData, structural.bidData.COData, true, new BidDataMenuCommands_StructuralOpenings(structural)));
            }

            using (var openings = new FormInsertModifyOpenings(null, null, null))
            {
                openings.bidData.COData = new ModelDataAnalyzerOld(coBim);
                Assert.Equal(4, ShowPairs(openings, openings.bidData, openings.bidData.COData, false, new BidDataMenuCommands_InserModify(openings)));
            }

            using (var dampers = new FormInsertModifyDampers())
            {
                dampers.bidData.COData = new ModelDataAnalyzerOld(coBim);
                Assert.Equal(4, ShowPairs(dampers, dampers.bidData, dampers.bidData.COData, false, new BidDataMenuCommands_InserModifyDampers(dampers)));
            }
        }

    }
}
