using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using Xunit;

namespace FenteTia.CutOpening.Tests.Domain
{
    public class AnalysisResultTests
    {
        [Fact]
        public void NoChangesMeansTheOpeningIsInserted()
        {
            AnalysisResult result = AnalysisResult.CreateByChanges(new List<AnalysisSubgroup>());

            Assert.Equal(AnalysisCategory.CreatedOpening, result.Category);
            Assert.True(result.Invalid());
        }

        [Fact]
        public void InvalidatingChangeOutranksReinsertWhateverTheOrder()
        {
            var changes = new List<AnalysisSubgroup> { AnalysisSubgroup.Unjoin, AnalysisSubgroup.CuttingElementNotFound };

            AnalysisResult result = AnalysisResult.CreateByChanges(changes);

            Assert.Equal(AnalysisCategory.AlteredInvalidOpening, result.Category);
            // The primary subgroup is the list's first entry, not the one that chose the category.
            Assert.Equal(AnalysisSubgroup.Unjoin, result.Subgroup);
        }

        [Fact]
        public void ReinsertCauseOutranksPlainAlteration()
        {
            var changes = new List<AnalysisSubgroup> { AnalysisSubgroup.DimensionChange, AnalysisSubgroup.HostPositionChangedReinsert };

            Assert.Equal(AnalysisCategory.ReinsertRequired, AnalysisResult.CreateByChanges(changes).Category);
            Assert.Equal(AnalysisCategory.AlteredOpening, AnalysisResult.CreateByChanges(new List<AnalysisSubgroup> { AnalysisSubgroup.DimensionChange }).Category);
        }

        [Fact]
        public void RemovingThePrimarySubgroupPromotesTheNextOne()
        {
            var result = AnalysisResult.CreateAltered(new List<AnalysisSubgroup> { AnalysisSubgroup.Unjoin, AnalysisSubgroup.DimensionChange });

            result.RemoveSubCategry(AnalysisSubgroup.Unjoin);
            Assert.Equal(AnalysisSubgroup.DimensionChange, result.Subgroup);

            result.RemoveSubCategry(AnalysisSubgroup.DimensionChange);
            Assert.Equal(default(AnalysisSubgroup), result.Subgroup);
        }

        [Fact]
        public void RectangleDiameterIsItsDiagonalAndRoundTakesTheLargerSide()
        {
            var rectangle = InsertionParsingResult.CreateForShapeOfCutter(OpeningShape.Rectangle);
            rectangle.W = 3;
            rectangle.H = 4;
            var round = InsertionParsingResult.CreateForShapeOfCutter(OpeningShape.Round);
            round.W = 3;
            round.H = 4;

            Assert.Equal(5, rectangle.GetDiameter(), 9);
            Assert.Equal(4, round.GetDiameter(), 9);

            rectangle.AddThickness(1);
            Assert.Equal((4, 5), (rectangle.W, rectangle.H));
        }

        [Fact]
        public void InsertionPointNotFoundIsAnInvalidIntersection()
        {
            var result = InsertionParsingResult.CreateInsertionPointNotFound();

            Assert.Equal(AnalysisCategory.InvalidIntersection, result.Category);
            Assert.Equal(AnalysisSubgroup.IntersectionNotFoundForLocationLine, result.Subgroup);
        }
    }
}
