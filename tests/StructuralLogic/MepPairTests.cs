using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.Utilities.AppDomainUtils;
using Xunit;

namespace FenteTia.CutOpening.Tests.StructuralLogic
{
    /// <summary>
    /// Openings for MEP crossings, as the interference-report forms run them: the pairs are analysed against the model,
    /// marked to add, inserted and saved in the document; stored pairs are checked for changes and joined.
    /// </summary>
    public class MepPairTests
    {
        private readonly Document _doc = new Document();
        private readonly CoBimCoreManager _manager;
        private readonly Wall _wall;

        public MepPairTests()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            app.AddDocument(_doc);
            var uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(_doc) };
            ConfigAppDomain.SetComponentLibaryPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library", "Cut Opening"));
            _wall = new Wall(_doc, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0)), 0.8);
            _manager = new CoBimCoreManager(uiApp);
        }

        private Duct DuctThroughWall(double x, double width = 1, double height = 0.5) =>
            new Duct(_doc, Line.CreateBound(new XYZ(x, -5, 3), new XYZ(x, 5, 3)), ConnectorProfileType.Rectangular, width, height);

        private List<ElementPair> Insert(params ElementPair[] read)
        {
            var pairs = read.ToList();
            new ModelDataAnalyzerOld(_manager).GetModelData(ref pairs);
            using (var t = new Transaction(_doc, "insert"))
            {
                t.Start();
                Assert.True(CutDocumentManager.LoadOpeningFamilies(_doc));
                foreach (ElementPair pair in pairs)
                {
                    pair.FindChanges(_manager, false);
                    var result = ElementChangeTypeResult.None;
                    Assert.True(pair.InsertUpdatePair(_manager, false, ref result, false));
                }

                ElementPairCollection.SaveElementPairsWithUpdateExisting(_doc, pairs);
                t.Commit();
            }

            return pairs;
        }

        private static double Value(Element e, string name) => e.LookupParameter(name).AsDouble();

        private static XYZ Point(Element e) => ((LocationPoint)e.Location).Point;

        [Fact]
        public void DuctThroughWallGetsRectangularOpeningOfItsSizeAndOffsetOnTheEntryFace()
        {
            var pair = new ElementPair(DuctThroughWall(5), _wall) { CutOffset = 0.1 };

            var opening = (FamilyInstance)Insert(pair)[0].oElement;

            Assert.Equal("M_Rectangular Face Opening", opening.Symbol.FamilyName);
            Assert.Same(_wall, opening.Host);
            // Width along the duct's height (the instance's X is up on the wall), height along its width.
            Assert.Equal(0.5, Value(opening, "Width_Computed"), 6);
            Assert.Equal(1, Value(opening, "Height_Computed"), 6);
            Assert.Equal(0.1, Value(opening, "Cut Offset"), 6);
            Assert.Equal(0.8, Value(opening, "Depth_Computed"), 6);
            Assert.True(Point(opening).IsAlmostEqualTo(new XYZ(5, -0.4, 3)));
        }

        [Fact]
        public void PipeThroughFloorGetsRoundOpeningOfItsOuterDiameterOnTheTopFace()
        {
            var floor = new Floor(_doc, new List<XYZ> { new XYZ(0, 5, 10), new XYZ(20, 5, 10), new XYZ(20, 25, 10), new XYZ(0, 25, 10) }, 0.6);
            var pipe = new Pipe(_doc, Line.CreateBound(new XYZ(8, 8, 5), new XYZ(8, 8, 15)), 0.3, 0.35);

            var opening = (FamilyInstance)Insert(new ElementPair(pipe, floor))[0].oElement;

            Assert.Equal("M_Round Face Opening", opening.Symbol.FamilyName);
            Assert.Equal(0.35, Value(opening, "Diameter_Computed"), 6);
            Assert.Equal(0.6, Value(opening, "Depth_Computed"), 6);
            Assert.True(Point(opening).IsAlmostEqualTo(new XYZ(8, 8, 10)));
        }

        [Fact]
        public void RectangularDuctThroughFloorGivenARoundOpeningGetsItsDiagonalAsDiameter()
        {
            var floor = new Floor(_doc, new List<XYZ> { new XYZ(0, 5, 10), new XYZ(20, 5, 10), new XYZ(20, 25, 10), new XYZ(0, 25, 10) }, 0.6);
            var duct = new Duct(_doc, Line.CreateBound(new XYZ(8, 8, 5), new XYZ(8, 8, 15)), ConnectorProfileType.Rectangular, 1, 0.5);
            var pairs = new List<ElementPair> { new ElementPair(duct, floor) };
            new ModelDataAnalyzerOld(_manager).GetModelData(ref pairs);
            // The shape chosen in the grid, as the openings form sets it before the insert.
            pairs[0].CurrentElementForm = FenteTia.CutOpening.Domain.Enums.OpeningShape.Circle;
            using (var t = new Transaction(_doc, "insert"))
            {
                t.Start();
                Assert.True(CutDocumentManager.LoadOpeningFamilies(_doc));
                var result = ElementChangeTypeResult.None;
                Assert.True(pairs[0].InsertUpdatePair(_manager, false, ref result, false));
                t.Commit();
            }

            var opening = (FamilyInstance)pairs[0].oElement;

            Assert.Equal("M_Round Face Opening", opening.Symbol.FamilyName);
            // The circle around the 1 by 0.5 duct.
            Assert.Equal(Math.Sqrt(1.25), Value(opening, "Diameter_Computed"), 6);
        }

        [Fact]
        public void MovedDuctIsFoundChangedInTheStoredPairsAndUpdateMovesItsOpening()
        {
            Duct moved = DuctThroughWall(5);
            Insert(new ElementPair(moved, _wall), new ElementPair(DuctThroughWall(12), _wall));
            ElementTransformUtils.MoveElement(_doc, moved.Id, new XYZ(2, 0, 0.5));

            List<ElementPair> stored = ElementPairCollection.ReadElementPairCollectionForDocument(_doc);
            _manager.BimParser.CollectElementsForElementPairs(stored, true);
            new ModelDataAnalyzerOld(_manager).DefineElementChanges(stored, true);

            ElementPair changed = stored.Single(p => p.CuttingElement.oElement.Id == moved.Id);
            Assert.Equal(ElementChangeType.CuttingElementChangedPosition, changed.PairStateType);
            Assert.Equal(ElementChangeType.None, stored.Single(p => p != changed).PairStateType);

            var result = ElementChangeTypeResult.None;
            using (var t = new Transaction(_doc, "update"))
            {
                t.Start();
                Assert.True(changed.InsertUpdatePair(_manager, false, ref result, false));
                t.Commit();
            }

            Assert.Equal(ElementChangeTypeResult.Updated, result);
            Assert.True(Point(changed.oElement).IsAlmostEqualTo(new XYZ(7, -0.4, 3.5)));
        }

        [Fact]
        public void TwoOpeningsInOneWallJoinIntoOneCoveringBoth()
        {
            Insert(new ElementPair(DuctThroughWall(9), _wall), new ElementPair(DuctThroughWall(10.5), _wall));
            // As the join command does: the stored pairs, the selected ones refreshed, then the join chain.
            List<ElementPair> all = ElementPairCollection.ExtractExistingPairsFromDocument(_manager.DocH);
            _manager.BimParser.CollectElementsForElementPairs(all, false);

            List<ElementPair> joined;
            using (var t = new Transaction(_doc, "join"))
            {
                t.Start();
                var inserter = new OpeningInserterFactory().Construct(_manager);
                joined = new OpeningJoinUnjoinChainFactory(new RecalculatedPairProvider(_manager, new PairInfoFillerProvider(_manager)), inserter)
                    .Construct(_manager).ProcessOpenings(all.ToList(), all);
                t.Commit();
            }

            ElementPair pair = Assert.Single(joined);
            Assert.Equal(2, pair.SubElementPairs.Count);
            Element opening = Assert.Single(new FilteredElementCollector(_doc).OfClass(typeof(FamilyInstance)).ToElements());
            Assert.Same(pair.oElement, opening);
            // From the left side of the first duct (8.5) to the right side of the second (11), the ducts' height tall.
            Assert.Equal(2.5, Value(opening, "Width_Computed"), 6);
            Assert.Equal(0.5, Value(opening, "Height_Computed"), 6);
            Assert.True(Point(opening).IsAlmostEqualTo(new XYZ(9.75, -0.4, 3)));
        }
    }
}
