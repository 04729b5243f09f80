using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using Xunit;

namespace FenteTia.CutOpening.Tests.BL
{
    /// <summary>The record of an inserted opening, kept on the opening in extensible storage and read back.</summary>
    public class StoredOpeningTests
    {
        [Fact]
        public void InsertedItemIsWrittenOnItsOpeningAndReadBack()
        {
            var doc = new Document();
            var docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) });
            Wall wall = new Wall(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            Duct duct = new Duct(doc, Line.CreateBound(new XYZ(5, -3, 5), new XYZ(5, 3, 5)), ConnectorProfileType.Rectangular, 1, 0.5);
            var core = new CoreController(docH, null);
            core.InitInterferenceCategories();
            core.SetSelectedCategories(new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves) },
                new List<Category> { doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls) });
            core.AnalyzeInterferenceResult(core.RunInterference(), new ConfigurationSet(docH, new ConfigurationVM(), new OpeningSymbolsConfiguration()));
            IInterferenceResult item = Assert.Single(core.OpeningsCollection.AllInterferencePairs());
            var symbol = new FamilySymbol(new Family(doc, doc.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel), "Opening"), "600x300");
            var opening = new FamilyInstance(doc, symbol, new XYZ(5, 0, 5));
            item.Insert.SetBimElement(ElementAndDocInstance.Create(opening));
            Parameter cutOffset = opening.AddParameter("Cut Offset", StorageType.Double);
            cutOffset.Set(0.25);

            var schema = new ClashResultSchemaProvider().Provide();
            schema.SaveInfo(opening, ClashToDtoConverter.Create(docH).Set(core.GetMasterParser()).Convert(item));
            InterferenceResult back = ClashFromDtoConverter.Init(docH).Set(schema).Set(core.GetMasterParser()).Convert(ElementAndDocInstance.Create(opening));

            Assert.Equal(item.Uid, back.Uid);
            Assert.Equal(wall.Id, back.Host.E.Id);
            Assert.Equal(duct.Id, back.Cutter.E.Id);
            Assert.Equal(opening.Id, back.Insert.E.Id);
            Assert.Equal("Opening", back.Insert.FamilyName);
            Assert.Equal(0.25, back.PersistedResult.Insert.Dimensions.CutOffset);
        }
    }
}
