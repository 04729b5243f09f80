using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using Xunit;

namespace FenteTia.CutOpening.Tests.BL
{
    /// <summary>The record of an inserted opening, kept on the opening in extensible storage, read back and compared with the model.</summary>
    public class StoredOpeningTests
    {
        private readonly Document _doc = new Document();
        private readonly DocumentContainer _docH;
        private readonly CoreController _core;
        private readonly FamilyInstance _opening;

        public StoredOpeningTests()
        {
            Document doc = _doc;
            DocumentContainer docH = _docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) });
            Wall = new Wall(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            Duct = new Duct(doc, Line.CreateBound(new XYZ(5, -3, 5), new XYZ(5, 3, 5)), ConnectorProfileType.Rectangular, 1, 0.5);
            var core = _core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            core.SetSelectedCategories(new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            core.AnalyzeInterferenceResult(core.RunInterference(), new ConfigurationSet(docH, new ConfigurationVM(), new OpeningSymbolsConfiguration()));
            IInterferenceResult item = Assert.Single(core.OpeningsCollection.AllInterferencePairs());
            var symbol = new FamilySymbol(new Family(doc, doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel), "Opening"), "600x300");
            var opening = _opening = new FamilyInstance(doc, symbol, new XYZ(5, 0, 5));
            item.Insert.SetBimElement(ElementAndDocInstance.Create(opening));
            Parameter cutOffset = opening.AddParameter("Cut Offset", StorageType.Double);
            cutOffset.Set(0.25);
            Item = item;
            _schema.SaveInfo(opening, ClashToDtoConverter.Create(docH).Set(core.GetMasterParser()).Convert(item));
        }

        private Wall Wall { get; }
        private Duct Duct { get; }
        private IInterferenceResult Item { get; }
        private readonly ElementUtils.PersistanceUtils.GeneralElementSchema<FenteTia.CutOpening.Domain.DTO.InterferenceResultDto> _schema = new ClashResultSchemaProvider().Provide();

        private InterferenceResult ReadBack() =>
            ClashFromDtoConverter.Init(_docH).Set(_schema).Set(_core.GetMasterParser()).Convert(ElementAndDocInstance.Create(_opening));

        [Fact]
        public void InsertedItemIsWrittenOnItsOpeningAndReadBack()
        {
            InterferenceResult back = ReadBack();

            Assert.Equal(Item.Uid, back.Uid);
            Assert.Equal(Wall.Id, back.Host.E.Id);
            Assert.Equal(Duct.Id, back.Cutter.E.Id);
            Assert.Equal(_opening.Id, back.Insert.E.Id);
            Assert.Equal("Opening", back.Insert.FamilyName);
            Assert.Equal(0.25, back.PersistedResult.Insert.Dimensions.CutOffset);
        }

        [Fact]
        public void CutterPositionIdentifierFindsTheMovedDuct()
        {
            var master = _core.GetMasterParser();
            var identifier = CutterPositionChangeIdentifier.Create(_docH).Set(master).Set(SolidSolidIntersectionParser.Create(_docH).Set(master));
            Assert.Empty(identifier.Provide(ReadBack()));

            Duct.Location = new LocationCurve(Line.CreateBound(new XYZ(6, -3, 5), new XYZ(6, 3, 5)));
            _core.ClearAll();

            Assert.Equal(AnalysisSubgroup.CutLocationDataNotEqual, Assert.Single(identifier.Provide(ReadBack())));
        }
    }
}
