using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using Xunit;

namespace FenteTia.CutOpening.Tests.BL
{
    /// <summary>Openings inserted by the core controller for found crossings (Free edition).</summary>
    public class OpeningInsertionTests
    {
        [Fact]
        public void OpeningIsPlacedOnTheWallFaceWithTheCrossingsSizesAndItsRecord()
        {
            var app = new Application();
            var doc = new Document { Application = app };
            var docH = new DocumentContainer(new UIApplication(app) { ActiveUIDocument = new UIDocument(doc) });
            Wall wall = new Wall(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            new Duct(doc, Line.CreateBound(new XYZ(5, -3, 5), new XYZ(5, 3, 5)), ConnectorProfileType.Rectangular, 1, 0.5);
            var family = new Family(doc, doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel), "M_Rectangular Opening");
            foreach (string name in new[] { "Width_Computed", "Height_Computed", "Depth_Computed" })
                family.AddInstanceParameter(name, StorageType.Double, 0.0);
            new FamilySymbol(family, "Rectangular Opening");
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            core.SetSelectedCategories(new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            var configs = new ConfigurationSet(docH, new ConfigurationVM(), new OpeningSymbolsConfiguration { RectOpeningName = "M_Rectangular Opening" });
            core.AnalyzeInterferenceResult(core.RunInterference(), configs);

            IInterferenceResult item = Assert.Single(core.InsertOpenings(core.OpeningsCollection.AllInterferencePairs().ToList(), configs));

            Assert.Equal(AnalysisCategory.CreatedOpening, item.AnalysisResult.Category);
            var opening = Assert.IsType<FamilyInstance>(item.Insert.E);
            Assert.True(new XYZ(5, -0.5, 5).IsAlmostEqualTo(((LocationPoint)opening.Location).Point));
            Assert.Equal(new[] { 1, 0.5, 1 }, new[] { "Width_Computed", "Height_Computed", "Depth_Computed" }
                .Select(n => Math.Round(opening.LookupParameter(n).AsDouble(), 9)));
            Assert.Equal(1 / 12.0, item.Insert.Dimensions.CutOffset, 9);
            Assert.Equal(wall.UniqueId, new ClashResultSchemaProvider().Provide().GetInfo(opening).Host.Element.Uid);
        }
    }
}
