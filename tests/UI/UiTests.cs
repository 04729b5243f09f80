using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Categories;
using FenteTia.BimCore.Models.Documents;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.UI.Extentions;
using FenteTia.CutOpening.UI.ViewModels.BimProperties;
using FenteTia.CutOpening.UI.ViewModels.InterferenceCategories;
using FenteTia.ElementExtentions;
using Prism.Events;
using Xunit;

namespace FenteTia.CutOpening.Tests.UI
{
    public class UiTests
    {
        private readonly Document _doc = new Document();

        private Category Cat(BuiltInCategory c) => _doc.Settings.Categories.get_Item(c);

        [Fact]
        public void GridRowsFollowTheChosenComponentOrderAndLeadBackToTheirClash()
        {
            var wall = new Wall(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1);
            var duct = new Element(_doc, Cat(BuiltInCategory.OST_DuctCurves));
            var pair = InterferenceResult.CreateNewInterferenceResult(HostElement.Create(ElementAndDocInstance.Create(wall)), new Cutter(ElementAndDocInstance.Create(duct)));
            pair.AnalysisResult = AnalysisResult.CreateNew();

            var byHost = new[] { pair }.ToBimElementDisplayModelList(OrderByComponent.Host);
            var byCutter = new[] { pair }.ToBimElementDisplayModelList(OrderByComponent.Cutter);

            Assert.Equal(new[] { 1, 2 }, byHost.Select(r => r.OrderIndex));
            Assert.IsAssignableFrom<IHostBase>(byHost[0].Value);
            Assert.IsAssignableFrom<ICutter>(byCutter[0].Value);
            Assert.All(byHost, r => Assert.Equal(pair.Uid, r.GroupId));
            Assert.Same(pair, byCutter.ToCutOpeningBimElement().Single());
            Assert.True(AnalysisCategory.TooSmall.IsRejectedElement());
            Assert.False(AnalysisCategory.NewOpening.IsRejectedElement());
        }

        [Fact]
        public void CategoriesWindowRefusesToSaveWithoutAHostCategory()
        {
            var app = new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(_doc) };
            var docH = new DocumentContainer(app, false, false);
            Category walls = Cat(BuiltInCategory.OST_Walls), floors = Cat(BuiltInCategory.OST_Floors), ducts = Cat(BuiltInCategory.OST_DuctCurves);
            var documents = new DocumentsInfoModel().SetAvailable(docH.AllDocumentsInfo).SetSelected(docH.AllDocumentsInfo);
            var vm = new InterferenceSettingsViewModel(docH, new EventAggregator(),
                new CategoriesModel().SetAvailable(new[] { ducts }).SetSelected(new[] { ducts }),
                new CategoriesModel().SetAvailable(new[] { walls, floors }).SetSelected(new[] { walls }),
                documents, documents, new ClashCommonSettings());
            vm.ViewLoaded();
            Assert.True(vm.SaveAndCloseCommand.CanExecute(null));

            vm.HostCategoriesVm.Items.Single(i => i.Cat == walls).IsSelected = false;
            Assert.True(vm.UiErrors.ContainsKey(nameof(vm.HostCategoriesVm)));
            Assert.False(vm.SaveAndCloseCommand.CanExecute(null));

            vm.HostCategoriesVm.Items.Single(i => i.Cat == floors).IsSelected = true;
            Assert.Empty(vm.UiErrors);
            Assert.Same(floors, vm.GetHost().GetSelected().Single());
        }

        [Fact]
        public void GridValuesAreReadOncePerRowUntilTheCacheIsCleared()
        {
            int reads = 0;
            var parameter = new ParamInfoCustom { Name = "Mark", Uid = "mark", PropertyValueProvider = e => ++reads };
            var wall = ElementAndDocInstance.Create(new Wall(_doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 1));
            var row = new BimElementDisplayModel("g", "r", wall.UID, 1, wall);
            var collector = new ParameterValuesCollector();

            collector.Collect(row, new List<IParamInfo> { parameter });
            collector.Collect(row, new List<IParamInfo> { parameter });
            Assert.Equal(1, row.ParameterValues["mark"]);

            collector.ClearCache();
            collector.Collect(row, new List<IParamInfo> { parameter });
            Assert.Equal(2, row.ParameterValues["mark"]);
        }
    }
}
