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
    }
}
