using Autodesk.Revit.DB;
using FenteTia.CommonControls.HelperClasses;
using FenteTia.CommonControls.LoadFamilies;
using FenteTia.ElementExtentions.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using FenteTia.SplitExtentions.HelperClasses;
using Xunit;

namespace FenteTia.CutOpening.Tests.Libraries
{
    public class LibraryPartsTests
    {
        [Fact]
        public void ItemIsMarkedForLocalOrWebLoadingNeverBoth()
        {
            var item = new SelectItemModel<string>("family", true, true);
            Assert.True(item.IsSelectedWebLoad);
            Assert.False(item.IsSelectedLoad);

            item.IsSelectedLoad = true;
            Assert.False(item.IsSelectedWebLoad);
        }

        [Fact]
        public void MalformedJsonGivesTheDefaultAndValidJsonReadsBack()
        {
            Assert.Null(JsonDeserializer<List<int>>.DeserializeJson("{not json"));
            Assert.Equal(new[] { 1, 2 }, JsonDeserializer<List<int>>.DeserializeJson(JsonDeserializer<List<int>>.Serialize(new List<int> { 1, 2 })));
        }

        [Fact]
        public void DeletingAnInsertedElementRemovesOnlyItsItem()
        {
            var doc = new Document();
            Element host = new Element(doc), first = new Element(doc), second = new Element(doc);
            var data = new InsertedElementData();
            data.AddItem(host, first);
            data.AddItem(host, second);

            data.Delete(first);

            Assert.Same(second, data.Items.Single().InsertedElement);
        }

        [Fact]
        public void LinesMatchByEndsOrByDirection()
        {
            Line line = Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0));
            Line reversed = Line.CreateBound(new XYZ(5, 0, 0), XYZ.Zero);
            Line shiftedOpposite = Line.CreateBound(new XYZ(9, 3, 0), new XYZ(1, 3, 0));
            var byDirection = new ParallelLinesDirectionEqualityComparer();

            Assert.True(new LineComparer().Equals(line, reversed));
            Assert.False(new LineComparer().Equals(line, shiftedOpposite));
            Assert.True(byDirection.Equals(line, shiftedOpposite));
            Assert.Equal(byDirection.GetHashCode(line), byDirection.GetHashCode(shiftedOpposite));
            Assert.False(byDirection.Equals(line, Line.CreateBound(XYZ.Zero, new XYZ(0, 5, 0))));
        }

        [Fact]
        public void LocalizedDescriptionFallsBackToItsDefaultBetweenPrefixAndPostfix()
        {
            Assert.Equal("[Split]", new LocalizedAttributeSplitExtensions("no-such-key", "Split", "[", "]").Description);
        }
    }
}
