using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.Import;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using Xunit;

namespace FenteTia.CutOpening.Tests.Domain
{
    public class InterferingItemsHubTests
    {
        private readonly Document _doc = new Document();

        private InterferenceResult Pair(AnalysisResult analysis)
        {
            var wall = new Wall(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            var duct = new Element(_doc, _doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves));
            var pair = InterferenceResult.CreateNewInterferenceResult(HostElement.Create(ElementAndDocInstance.Create(wall)), new Cutter(ElementAndDocInstance.Create(duct)));
            pair.AnalysisResult = analysis;
            return pair;
        }

        [Fact]
        public void ItemsAreGroupedAndOrderedByCategoryValue()
        {
            var hub = new InterferingItemsHub();
            var altered = Pair(AnalysisResult.CreateAltered(new List<AnalysisSubgroup> { AnalysisSubgroup.DimensionChange }));
            var created = Pair(AnalysisResult.CreateInserted());
            hub.Add(altered);
            hub.Add(created);

            var categories = hub.GetInterferingItems().Keys.ToList();
            Assert.Equal(categories.OrderBy(c => (int)c), categories);
            Assert.Same(altered, hub[AnalysisCategory.AlteredOpening, AnalysisSubgroup.DimensionChange].Single());
            Assert.True(hub.AnyInserted());
            Assert.False(hub.AnyValidForConfigurationAnalysis());

            hub.RemoveAnyInserted();
            Assert.False(hub.IsNotEmpty());
        }

        [Fact]
        public void RemovingJoinedItemDropsItsComponentsAndRefilesTheRest()
        {
            var hub = new InterferingItemsHub();
            var first = Pair(AnalysisResult.CreateNew());
            var second = Pair(AnalysisResult.CreateNew());
            var other = Pair(AnalysisResult.CreateNew());
            hub.Add(new List<IInterferenceResult> { first, second, other });
            var joined = InterferenceResult.CreateEmptyByHostForJoined(first.Host);
            joined.SubElements = new List<IInterferenceResult> { first, second };

            other.AnalysisResult = AnalysisResult.CreateInserted();
            hub.Remove(new[] { joined });

            Assert.Same(other, hub.AllInterferencePairs().Single());
            Assert.Same(other, hub[AnalysisCategory.CreatedOpening, AnalysisSubgroup.None].Single());
        }

        [Fact]
        public void TakingCategoriesOutReturnsTheirItemsOnce()
        {
            var hub = new InterferingItemsHub();
            var added = Pair(AnalysisResult.CreateNew());
            hub.Add(added);
            hub.Add(Pair(AnalysisResult.CreateInserted()));

            var taken = hub.GetAndRemoveCategoryElements(new List<AnalysisCategory> { AnalysisCategory.NewOpening, AnalysisCategory.NewOpening });

            Assert.Same(added, taken.Single());
            Assert.False(hub.AnyValidForConfigurationAnalysis());
            Assert.True(hub.IsNotEmpty());
        }

        [Fact]
        public void ImportMatchesItemsByUidWhateverTheCase()
        {
            var import = new ImportRequestResult(new InsertedItemsExportDto());
            var pair = Pair(AnalysisResult.CreateNewImport());
            import.AddImport(pair);

            Assert.True(import.Contains(new InterferenceResultExportDto { Uid = pair.Uid.ToUpperInvariant() }));
            Assert.False(import.Contains(new InterferenceResultExportDto { Uid = "other" }));
        }
    }
}
