using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using Xunit;

namespace FenteTia.CutOpening.Tests.Domain
{
    /// <summary>Hosts, crossing elements and openings over elements of a stand-in document.</summary>
    public class BimElementsTests
    {
        private readonly Document _doc = new Document();

        private IBimElement Bim(Element e) => ElementAndDocInstance.Create(e);

        private Wall NewWall(double y = 0) => new Wall(_doc, Line.CreateBound(new XYZ(0, y, 0), new XYZ(10, y, 0)), 1);

        private Element NewDuct() => new Element(_doc, _doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves), "Duct");

        [Fact]
        public void NewResultTakesPairUidAndHandsItToItsParts()
        {
            IHost host = HostElement.Create(Bim(NewWall()));
            ICutter cutter = new Cutter(Bim(NewDuct()));

            InterferenceResult result = InterferenceResult.CreateNewInterferenceResult(host, cutter);

            Assert.Equal($"{host.UID}+{cutter.UID}", result.Uid);
            Assert.Same(result, host.GetMaster());
            Assert.Same(result, cutter.GetTopMostMaster());
            Assert.Equal(result.Uid, cutter.CollectionUid);
            Assert.Equal(new List<string> { result.Uid }, result.GetAllDependentUids());
        }

        [Fact]
        public void StackedWallMemberGetsItsWholeStackedWallAsParent()
        {
            Wall stacked = NewWall();
            Wall lower = NewWall();
            Wall upper = NewWall();
            lower.StackedWallOwnerId = stacked.Id;
            upper.StackedWallOwnerId = stacked.Id;

            IHost host = HostElement.Create(Bim(lower));
            var result = InterferenceResult.CreateNewInterferenceResult(host, new Cutter(Bim(NewDuct())));

            Assert.NotNull(host.Parent);
            Assert.Same(host.Parent, host.GetParentOrSelf());
            Assert.Equal(2, host.Parent.Members.Count);
            // The master reaches every member through the parent.
            Assert.All(host.Parent.Members, m => Assert.Same(result, m.GetMaster()));
            // Each member paired with the cutter is a dependent uid too, the hit member's one only once.
            Assert.Equal(2, result.GetAllDependentUids().Count);
            Assert.Null(HostElement.Create(Bim(NewWall())).Parent);
        }

        [Fact]
        public void HostAndCutterKeyIsRebuiltOnceTheHostHasAnElement()
        {
            var host = HostElement.Create(ElementAndDocInstance.Create(null, new FenteTia.ElementExtentions.DocumentInfo(_doc)));
            Element duct = NewDuct();
            var result = InterferenceResult.CreateNewInterferenceResult(host, new Cutter(Bim(duct)));

            Assert.Equal("no_host" + duct.UniqueId, result.GetUidByHostAndCutter());

            Wall wall = NewWall();
            host.SetElement(wall);
            Assert.Equal(wall.UniqueId + duct.UniqueId, result.GetUidByHostAndCutter());
        }

        [Fact]
        public void CutterWithoutValidElementHasNone()
        {
            Assert.False(new Cutter(Bim(new Element(null))).HasElement());
            Assert.False(new Cutter(null).HasElement());
            Assert.True(new Cutter(Bim(NewDuct())).HasElement());
        }

        [Fact]
        public void CategoryAndShapeNeedsCategoryAndTypeAndFillsTheCutter()
        {
            Assert.False(CategoryAndShape.Create(ElementCategory.None, CuttingElementType.Undefined).IsValid());

            var info = CategoryAndShape.Create(ElementCategory.Ducts, CuttingElementType.MepCurveCO)
                .OfShape(OpeningShape.Round)
                .OfConnectorProfileShape(ConnectorProfileType.Round);
            var pair = InterferenceResult.CreateNewInterferenceResult(HostElement.Create(Bim(NewWall())), new Cutter(Bim(NewDuct())));
            info.FillInfo(pair);

            Assert.True(info.IsValid());
            Assert.Equal(OpeningShape.Round, pair.Cutter.Shape);
            Assert.Equal((int)ConnectorProfileType.Round, pair.Cutter.ProfileShape);
            Assert.Equal(ElementCategory.Ducts, pair.Cutter.SourceCategory);
        }

        [Fact]
        public void InsertNamesComeFromItsFamilyInstanceElseFromItsRecord()
        {
            var family = new Family(_doc, _doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel), "Opening Rect");
            var instance = new FamilyInstance(_doc, new FamilySymbol(family, "600x400"), new XYZ(1, 2, 3));
            var stored = Insert.Create(Bim(NewDuct()), new InsertDto { FamilyName = "Stored", TypeName = "StoredType" });

            Assert.Equal("Stored", stored.GetFamilyName());
            stored.SetBimElement(Bim(instance));

            Assert.Equal("Opening Rect", stored.GetFamilyName());
            Assert.Equal("600x400", stored.GetTypeName());
            // A placed opening's size directions come from its transform.
            Assert.True(stored.GetSizeVectors().L.IsAlmostEqualTo(XYZ.BasisZ));
        }
    }
}
