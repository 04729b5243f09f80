using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;
using Xunit;

namespace FenteTia.CutOpening.Tests.BL
{
    /// <summary>The clash search of the core controller over a wall and ducts of a stand-in model.</summary>
    public class InterferenceSearchTests
    {
        private readonly Document _doc = new Document();
        private readonly UIDocument _uiDoc;
        private readonly CoreController _core;

        public InterferenceSearchTests()
        {
            _uiDoc = new UIDocument(_doc);
            _core = new CoreController(new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = _uiDoc }), null);
            _core.InitInterferenceCategories();
            _core.SetSelectedCategories(new List<Category> { _doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { _doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
        }

        private Wall NewWall() => new Wall(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);

        private Duct NewDuct(double x) => new Duct(_doc, Line.CreateBound(new XYZ(x, -3, 5), new XYZ(x, 3, 5)), ConnectorProfileType.Rectangular, 1, 0.5);

        [Fact]
        public void DuctThroughWallIsFoundAndDuctBesideItIsNot()
        {
            Wall wall = NewWall();
            Duct through = NewDuct(5);
            NewDuct(15);

            IInterferenceResult found = Assert.Single(_core.RunInterference());

            Assert.Equal(wall.Id, found.Host.E.Id);
            Assert.Equal(through.Id, found.Cutter.E.Id);
        }

        [Fact]
        public void PairSelectedFromBothSidesIsReportedOnce()
        {
            Wall wall = NewWall();
            Duct duct = NewDuct(5);
            _uiDoc.Selection.SetElementIds(new List<ElementId> { wall.Id, duct.Id });

            Assert.Single(_core.RunInterference());
        }
    }
}
