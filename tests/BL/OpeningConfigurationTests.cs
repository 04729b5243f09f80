using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using FenteTia.Geometry.SolidUtils;
using Xunit;

namespace FenteTia.CutOpening.Tests.BL
{
    /// <summary>The opening of a found crossing as a configuration makes it: its offsets, and the sizes read from the crossing.</summary>
    public class OpeningConfigurationTests
    {
        [Fact]
        public void ConfigurationGivesOffsetsAndCrossingGivesSizes()
        {
            var doc = new Document();
            var docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) });
            new Wall(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            new Duct(doc, Line.CreateBound(new XYZ(5, -3, 5), new XYZ(5, 3, 5)), ConnectorProfileType.Rectangular, 1, 0.5);
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            core.SetSelectedCategories(new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            var config = new ConfigurationVM();
            var settings = ((InsulationDuctVM)config.InsulationSettings.DuctsInsulations.Insulations[0]).RectDuctSettings;
            settings.Offsets.Items.Add(new OffsetsVM(OpeningShape.Rectangular, 0, 10, 0.2, 0, 0.1));
            settings.Interference = new InterferenceCheckCollection();
            settings.Interference.Items.Add(new InterferenceVM { To = 10 });
            settings.JoinOpenings = new JoinOpeningsCollectionVM();
            settings.JoinOpenings.Items.Add(new JoinOpeningsVM { To = 10 });

            GlobalParametersOpenings.AppVersion = AppVersionLevel.Pro;
            try
            {
                core.AnalyzeInterferenceResult(core.RunInterference(), new ConfigurationSet(docH, config, new OpeningSymbolsConfiguration()));
            }
            finally
            {
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Free;
            }

            IInterferenceResult item = Assert.Single(core.OpeningsCollection.AllInterferencePairs());
            Assert.Equal(0.2, item.Insert.Dimensions.CutOffset);
            Assert.Equal(0.1, item.Insert.Dimensions.AdditionalTopCutOffset);
            var insertion = core.GetMasterParser().OpeningInsertionCalculationProvider.Construct(item);
            Assert.Equal(1, insertion.W, 6);
            Assert.Equal(0.5, insertion.H, 6);
            Assert.Equal(1, insertion.Depth, 6);
        }

        /// <summary>A crossing element with no round connector is classed rectangular: a round body still gets its own diameter, a square one its diagonal.</summary>
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 1.414214)]
        public void CutterWithoutARoundConnectorGetsTheDiameterOfItsBody(bool roundBody, double diameter)
        {
            var doc = new Document();
            var docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) });
            new Wall(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            Category accessories = doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctAccessory);
            var symbol = new FamilySymbol(new Family(doc, accessories, "Silencer"), "1'");
            symbol.Geometry.Add(roundBody
                ? SolidUtilities.CreateCylinder(new XYZ(0, -1, 0), Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, -1, 0)), 0.5, 4)
                : Solid.CreateExtrusion(new List<XYZ> { new XYZ(-0.5, -1, -0.5), new XYZ(0.5, -1, -0.5), new XYZ(0.5, -1, 0.5), new XYZ(-0.5, -1, 0.5) }, XYZ.BasisY, 4));
            new FamilyInstance(doc, symbol, new XYZ(5, 0, 5));
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            core.SetSelectedCategories(new List<Category> { accessories }, new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            core.AnalyzeInterferenceResult(core.RunInterference(), new ConfigurationSet(docH, new ConfigurationVM(), new OpeningSymbolsConfiguration()));

            IInterferenceResult item = Assert.Single(core.OpeningsCollection.AllInterferencePairs());
            var insertion = core.GetMasterParser().OpeningInsertionCalculationProvider.Construct(item);
            Assert.Equal(1, insertion.W, 6);
            Assert.Equal(diameter, insertion.GetDiameter(), 6);
        }
    }
}
