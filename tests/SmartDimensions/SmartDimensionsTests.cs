using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Commands;
using FenteTia.Licensing;
using FenteTia.Revit.FramingDimensioning.Plugin.Providers;
using Xunit;

namespace FenteTia.CutOpening.Tests.SmartDimensions
{
    /// <summary>Smart Dimensions: its view model's measure action in the active view of a model file.</summary>
    public class SmartDimensionsTests : IDisposable
    {
        private Document _doc = new Document();
        private readonly UIApplication _uiApp;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sdim-" + Guid.NewGuid().ToString("N"));

        public SmartDimensionsTests()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            app.AddDocument(_doc);
            _uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(_doc) };
            _doc.ActiveView = new View(_doc, "Level 1", ViewType.FloorPlan);
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
            File.Delete(_folder + ".xml");
        }

        private List<Dimension> Dimensions() => new FilteredElementCollector(_doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();

        /// <summary>Two openings in a wall, given out of order, and one outside it; two dimension types: saved, and the file opened as the active document.</summary>
        private (ElementId left, ElementId right) TwoOpeningsInAWall()
        {
            new DimensionType(_doc, "Linear");
            new DimensionType(_doc, "Openings");
            var wall = new Wall(_doc, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0)), 0.8);
            var symbol = new FamilySymbol(new Family(_doc, _doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel), "Opening"), "Opening");
            symbol.Geometry.Add(Solid.CreateBox(new XYZ(-0.5, -0.4, -0.5), new XYZ(0.5, 0.4, 0.5)));
            var right = new FamilyInstance(_doc, symbol, new XYZ(12, 0, 3)) { Host = wall };
            var left = new FamilyInstance(_doc, symbol, new XYZ(5, 0, 3)) { Host = wall };
            new FamilyInstance(_doc, symbol, new XYZ(8, 5, 3));
            _doc.SaveAs(_folder + ".xml");
            _doc = _uiApp.Application.OpenDocumentFile(_folder + ".xml");
            _uiApp.ActiveUIDocument = new UIDocument(_doc);
            return (left.Id, right.Id);
        }

        [Fact]
        public void MeasureDimensionsTheWallsOpeningsBetweenThemAndEachOnesWidth()
        {
            (ElementId left, ElementId right) = TwoOpeningsInAWall();
            var vm = new SmartDimensionsAsyncMainViewVM(false, () => _folder, _uiApp);
            vm.SelectedConfiguration.DimensionTypeName = "Openings";
            vm.SelectedConfiguration.Offset = 2;

            vm.MeasureCommand.Execute(null);

            List<Dimension> dimensions = Dimensions();
            Assert.Equal(3, dimensions.Count);
            Assert.All(dimensions, d => Assert.Equal("Openings", d.DimensionType.Name));
            Dimension between = dimensions.Single(d => d.References.All(r => r.GeometryObject == null));
            Assert.Equal(new[] { left, right }, between.References.Select(r => r.ElementId));
            var line = (Line)between.Curve;
            Assert.True(line.Direction.CrossProduct(XYZ.BasisX).IsZeroLength());
            Assert.Equal(2, line.Origin.Y, 6);
            Assert.Equal(new[] { left, right }, dimensions.Where(d => d != between).Select(d => d.References[0].ElementId).OrderBy(id => id == right));
        }

    }
}
