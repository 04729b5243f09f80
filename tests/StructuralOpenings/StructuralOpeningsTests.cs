using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CommonControls.Services;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels;
using FenteTia.CutOpening.Structural.Forms.StructuralOpenings;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.Utilities.AppDomainUtils;
using Xunit;

namespace FenteTia.CutOpening.Tests.StructuralOpenings
{
    /// <summary>
    /// Structural openings for the doors and windows of example/structural/model.xml (a wall, a window and a door in it), as
    /// cStructuralOpenings runs them behind the licence check: its form shown from Idling, its actions queued and run at
    /// the next Idling, the opening type asked for answered as a user would; and the settings of cStructuralOpeningsConfig.
    /// </summary>
    [Collection("Application data")]
    public class StructuralOpeningsTests : IDisposable
    {
        private readonly Document _doc;
        private readonly UIApplication _uiApp;
        private readonly string _component = ConfigAppDomain.GetComponentName();
        private readonly string _configFolder = Path.Combine(Path.GetTempPath(), "co-structural-" + Guid.NewGuid().ToString("N"));
        private readonly string _toolFolder;

        public StructuralOpeningsTests()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            _doc = app.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "StructuralOpenings", "model.xml"));
            _uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(_doc) };
            // As Core sets them: the shipped library; the settings in a folder of this run only.
            ConfigAppDomain.SetComponentLibaryPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library", "Cut Opening"));
            ConfigAppDomain.SetComponentName("tests-" + Guid.NewGuid().ToString("N"));
            _toolFolder = ApplicationData.GetApplicationDataAndToolFolder();
            ConfigurePathsController.Create().SetInitialPersonalPath(ConfigManagerCutOpening.GetConfigurationsFolderPath()).SetActiveLocation(_configFolder);
        }

        public void Dispose()
        {
            Application.OpenForms.OfType<FormStructuralOpenings>().ToList().ForEach(f => f.Close());
            _uiApp.RaiseIdling();
            TaskExecutor.SetModellesTaskExecutor(null, StructuralOpeningsShowManger.ModelessDomainName);
            ConfigAppDomain.SetComponentName(_component);
            foreach (string folder in new[] { _configFolder, _toolFolder }.Where(Directory.Exists)) Directory.Delete(folder, true);
        }

        private Element Window => _doc.GetElement(new ElementId(7L));

        private List<FamilyInstance> Openings => _doc.Elements.OfType<FamilyInstance>().Where(f => f.Symbol.FamilyName.EndsWith(" Opening")).ToList();

        /// <summary>The command started as Core starts it, and its form shown at the next Idling.</summary>
        private FormStructuralOpenings Open()
        {
            Assert.Equal(Result.Cancelled, new cStructuralOpenings { UiApp = _uiApp }.Start());
            _uiApp.RaiseIdling();
            return Application.OpenForms.OfType<FormStructuralOpenings>().Single(f => f.Visible);
        }

        /// <summary>
        /// Runs a form action and the tasks queued (at the next Idlings); the opening type asked for is answered with the
        /// type whose name starts so (cancelled when none), the messages are closed.
        /// </summary>
        private void Run(Action action, string openingType = null)
        {
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !(f is FormStructuralOpenings)).ToList())
                {
                    var types = dialog.Controls.OfType<ListBox>().FirstOrDefault();
                    object type = types?.Items.Cast<string>().FirstOrDefault(t => openingType != null && t.StartsWith(openingType));
                    if (type == null)
                    {
                        dialog.Close();
                        continue;
                    }

                    types.SelectedItem = type;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            answer.Start();
            action();
            // The host raises Idling again and again; each time the form runs one queued task.
            do
            {
                _uiApp.RaiseIdling();
            }
            while (StructuralOpeningsShowManger.Tasks.Count > 0);
            answer.Stop();
        }

        private void InsertBoth(FormStructuralOpenings form)
        {
            // One opening type a run: a window's row takes a window opening only, a door's a door opening.
            Run(() => form.buttonProceed_Click(form, EventArgs.Empty), "M_Window Opening");
            Run(() => form.buttonProceed_Click(form, EventArgs.Empty), "M_Door Opening");
        }

        private static XYZ Point(Element e) => ((LocationPoint)e.Location).Point;

        private static double TypeValue(FamilyInstance e, BuiltInParameter p) => e.Symbol.get_Parameter(p).AsDouble();

        private static void SaveSettings(Action<StructuralOpeningsSettings> change)
        {
            var settings = new StructuralOpeningsSettings();
            change(settings);
            StructuralOpeningsSettings.ConstructRepository().Save(settings);
        }

        [Fact]
        public void FormListsAPairForEachWindowOrDoorWithTheWallItIsIn()
        {
            FormStructuralOpenings form = Open();

            List<ElementPair> pairs = form.bidData.COData.InsertedPairs;
            Assert.Equal(new[] { (7L, 4L), (10L, 4L) }, pairs.Select(p => (p.CuttingElement.oElement.Id.Value, p.HostElement.oElement.Id.Value)).OrderBy(p => p));
            Assert.All(pairs, p => Assert.Equal(ElementChangeType.Add, p.PairStateType));
            Assert.Equal(4, form.bidData.dataGridView.Rows.Count);
        }

        [Fact]
        public void InsertPlacesAnOpeningOfTheWindowsSizeDownToTheWallBaseAndSavesItsPair()
        {
            SaveSettings(s => s.ExpansionSettings.ExtendOpeningToStructuralWallsBase = true);
            FormStructuralOpenings form = Open();

            Run(() => form.buttonProceed_Click(form, EventArgs.Empty), "M_Window Opening");

            // The door's row is left for an opening of its own category.
            FamilyInstance opening = Assert.Single(Openings);
            Assert.Equal("M_Window Opening", opening.Symbol.FamilyName);
            Assert.Equal(4L, opening.Host.Id.Value);
            Assert.True(Point(opening).IsAlmostEqualTo(Point(Window)));
            Assert.Equal(3.93701, TypeValue(opening, BuiltInParameter.FAMILY_WIDTH_PARAM), 5);
            Assert.Equal(4.92126, TypeValue(opening, BuiltInParameter.FAMILY_HEIGHT_PARAM), 5);
            Assert.Equal(2.95276, opening.LookupParameter("Bottom Offset").AsDouble(), 5);
            ElementPair saved = Assert.Single(StructuralElementPairCollection.ReadElementPairCollectionForDocument(_doc));
            Assert.Equal((opening.UniqueId, Window.UniqueId), (saved.GUID, saved.CuttingElement.GUID));
        }

        [Fact]
        public void MovedWindowIsFoundChangedAndUpdateMovesItsOpening()
        {
            FormStructuralOpenings form = Open();
            InsertBoth(form);
            ElementTransformUtils.MoveElement(_doc, Window.Id, new XYZ(2, 0, 0));

            form.buttonRecheck_Click(form, EventArgs.Empty);

            List<ElementPair> pairs = form.bidData.COData.InsertedPairs;
            ElementPair moved = pairs.Single(p => p.CuttingElement.oElement.Id == Window.Id);
            Assert.Equal(ElementChangeType.ChangePosition, moved.PairStateType);
            Assert.Equal(ElementChangeType.None, pairs.Single(p => p != moved).PairStateType);

            Run(() => form.buttonProceed_Click(form, EventArgs.Empty));

            Assert.True(Point(moved.oElement).IsAlmostEqualTo(Point(Window)));
            Assert.Equal(2, Openings.Count);
        }

        [Fact]
        public void JoinOfTheTwoOpeningsInTheWallGivesOneCoveringBothAndUnjoinGivesThemBack()
        {
            FormStructuralOpenings form = Open();
            InsertBoth(form);

            form.bidData.dataGridView.SelectAll();
            Run(() => form.JoinOpenings_Click(form, EventArgs.Empty));

            FamilyInstance joined = Assert.Single(Openings);
            form.buttonRecheck_Click(form, EventArgs.Empty);
            ElementPair pair = Assert.Single(form.bidData.COData.InsertedPairs);
            Assert.Equal((joined.UniqueId, ElementChangeType.None), (pair.GUID, pair.PairStateType));
            Assert.Equal(new[] { 7L, 10L }, pair.SubElementPairs.Select(p => p.CuttingElement.Id).OrderBy(i => i));
            // From the window's left side to the door's right side, from the floor to the window's head.
            Assert.Equal(24.44228 - 7.87402, TypeValue(joined, BuiltInParameter.FAMILY_WIDTH_PARAM), 4);
            Assert.Equal(7.87402, TypeValue(joined, BuiltInParameter.FAMILY_HEIGHT_PARAM), 4);

            form.bidData.dataGridView.SelectAll();
            Run(() => form.UnjointOpenings_Click(form, EventArgs.Empty));

            Assert.Equal(new[] { "M_Door Opening", "M_Window Opening" }, Openings.Select(o => o.Symbol.FamilyName).OrderBy(n => n));
        }

        [Fact]
        public void JoinMadeAfterAnUpdateOfAMovedWindowIsFoundUnchanged()
        {
            FormStructuralOpenings form = Open();
            InsertBoth(form);
            ElementTransformUtils.MoveElement(_doc, Window.Id, new XYZ(-1.64042, 0, 0));
            form.buttonRecheck_Click(form, EventArgs.Empty);
            Run(() => form.buttonProceed_Click(form, EventArgs.Empty));

            form.bidData.dataGridView.SelectAll();
            Run(() => form.JoinOpenings_Click(form, EventArgs.Empty));
            form.buttonRecheck_Click(form, EventArgs.Empty);

            Assert.Equal(ElementChangeType.None, Assert.Single(form.bidData.COData.InsertedPairs).PairStateType);
        }

        [Fact]
        public void DeleteOfARowRemovesItsOpeningAndItsWindowIsOfferedAgain()
        {
            FormStructuralOpenings form = Open();
            InsertBoth(form);
            DataGridViewRow windowRow = form.bidData.dataGridView.Rows.Cast<DataGridViewRow>()
                .First(r => new List<DataGridViewRow> { r }.ExtractElementPairs()[0].CuttingElement.oElement.Id == Window.Id);

            form.bidData.dataGridView.ClearSelection();
            windowRow.Selected = true;
            Run(() => form.bidData.menuItemDeleteStructuralOpeningRows_Click(form, EventArgs.Empty));

            Assert.Equal("M_Door Opening", Assert.Single(Openings).Symbol.FamilyName);
            form.buttonRecheck_Click(form, EventArgs.Empty);
            Assert.Equal(ElementChangeType.Add, form.bidData.COData.InsertedPairs.Single(p => p.CuttingElement.oElement.Id == Window.Id).PairStateType);
        }

        [Fact]
        public void SettingsWindowsOkSavesTheSettingsAndTheyAreReadBack()
        {
            // The view model as cStructuralOpeningsConfig makes it (its window is WPF, which does not run here).
            var command = new cStructuralOpeningsConfig { UiApp = _uiApp };
            var vm = (StructuralOpeningsSettingsMainViewModel)typeof(cStructuralOpeningsConfig)
                .GetMethod("ConstructStructuralOpeningSettingsMainModel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);
            bool? closed = null;
            vm.Close += ok => closed = ok;
            vm.ViewLoaded();
            vm.BottomOffsetViewModel.ExtendOpeningSettings.ExtendOpeningToStructuralWallsBase = true;
            vm.JoinViewModel.JoinerySettings.AutoJoinDistance = 0.5;
            vm.DistanceControlViewModel.InsertionSettings.MaximumDistanceBetweenArchAndStruct = 1.5;

            vm.OkCommand.Execute(null);

            Assert.True(closed);
            StructuralOpeningsSettings read = StructuralOpeningsSettings.ConstructRepository().Load();
            Assert.True(read.ExpansionSettings.ExtendOpeningToStructuralWallsBase);
            Assert.Equal(0.5, read.JoinerySettings.AutoJoinDistance);
            Assert.Equal(1.5, read.InsertionSettings.MaximumDistanceBetweenArchAndStruct);
        }
    }
}
