using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using FenteTia.CommonControls.Services;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using Xunit;

namespace FenteTia.CutOpening.Tests.Configurations
{
    /// <summary>Opening configurations as their window keeps them, the folder they are kept in, and the first start.</summary>
    public class ConfigurationsTests
    {
        /// <summary>
        /// Runs <paramref name="action"/> with the application data (and so the personal configurations folder) in a new
        /// temporary folder of this run; the add-in's settings and logger Core sets are put back after.
        /// </summary>
        private static void InRunAppData(Action<string> action)
        {
            string appData = Path.Combine(Path.GetTempPath(), "co-appdata-" + Guid.NewGuid().ToString("N"));
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string[] keys = new[] { "ComponentName", "ComponentDisplayName", "ComponentLibraryPath", "Language", "Product", "SubProduct", "HelpUrl" }
                .Select(k => "FenteTia.ConfigAppDomain." + k).ToArray();
            string[] kept = keys.Select(ConfigAppDomain.GetValue).ToArray();
            bool noLogger = Logger.IsEmpty();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                action(appData);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                for (int i = 0; i < keys.Length; i++)
                {
                    ConfigAppDomain.SetValue(keys[i], kept[i]);
                }

                if (noLogger)
                {
                    Logger.SetLogger(null); // Core's logger writes into this run's application data
                }

                Directory.Delete(appData, true);
            }
        }

        /// <summary>Runs <paramref name="run"/>, answering each folder dialog it shows with <paramref name="answer"/>; gives how many were shown.</summary>
        private static int Answering(Action<Form> answer, Action run)
        {
            int shown = 0;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.DialogResult == DialogResult.None).ToList().ForEach(f =>
                {
                    shown++;
                    answer(f);
                });
                timer.Start();
                run();
            }

            return shown;
        }

        private static Action<Form> Ok(string sharedPath = null) => form =>
        {
            if (sharedPath != null)
            {
                ((RadioButton)form.Controls["shared"]).Checked = true;
                form.Controls["sharedPath"].Text = sharedPath;
            }

            ((Button)form.Controls["ok"]).PerformClick();
        };

        private static string[] Files(string folder) => Directory.GetFiles(folder, "*.xml").Select(Path.GetFileName).OrderBy(f => f).ToArray();

        [Fact]
        public void ConfigurationAddedRenamedCopiedAndDeletedInTheWindowLeavesItsFiles()
        {
            InRunAppData(appData =>
            {
                string folder = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
                var events = new EventAggregator();
                // As TMainWindow2SCutOpeningShower.ShowForm makes the window's repository manager.
                RepositoryManager<ConfigurationVM> manager = new RepositoryManagerFactory<ConfigurationVM>()
                    .ConstructRepositoryManager(events, folder, "", new DefaultInterferenceConfigFactory(), true);

                ConfigurationVM added = manager.Add();
                Assert.Equal(new[] { "Default Configuration.xml" }, Files(folder));
                Assert.False(added.IsPedefinedConfig);

                // The window's view model, as TMainWindow2SCutOpeningShower.ConstructCurrentViewModel makes it (its class holds the WPF window).
                var window = new ConfigurationTreeWindowVM(events, null, added);
                window.SAS.ConfigurationName = "Walls";
                window.SAS.BeamsConfig.MinDiameter = 0.3;
                window.RenameConfig();
                Assert.Equal(new[] { "Walls.xml" }, Files(folder));
                Assert.Equal(0.3, ConfigurationVM.GetCurrentConfig().BeamsConfig.MinDiameter);

                string guid = window.SAS.GUID;
                window.SaveAsConfig();
                Assert.Equal(new[] { "Walls (2).xml", "Walls.xml" }, Files(folder));
                Assert.NotEqual(guid, ConfigurationVM.Get("Walls (2)").GUID);
                Assert.Same(window.SAS, manager.Current);

                manager.Delete(manager.Current);
                Assert.Equal(new[] { "Walls.xml" }, Files(folder));
                Assert.Equal(guid, ConfigurationVM.GetCurrentConfig().GUID);
                Assert.Equal(guid, manager.Current.GUID);
            });
        }

        [Fact]
        public void SharedFolderChosenIsStoredAndReadBackByValidateActiveLocation()
        {
            InRunAppData(appData =>
            {
                string shared = Directory.CreateDirectory(Path.Combine(appData, "shared")).FullName;
                Result result = Result.Failed;

                Assert.Equal(1, Answering(Ok(shared), () => result = new cConfigsFilesLocation().Start()));

                Assert.Equal(Result.Succeeded, result);
                Assert.Equal(shared, ConfigManagerCutOpening.GetCOConfigurationsFolderPath());
                Assert.Equal(0, Answering(Ok(), () => Assert.True(ConfigManagerCutOpening.ValidateActiveLocation())));
            });
        }

        [Fact]
        public void FolderThatDoesNotExistIsRefused()
        {
            InRunAppData(appData =>
            {
                string missing = Path.Combine(appData, "missing");
                ConfigurePathsController.Create().SetInitialPersonalPath(ConfigManagerCutOpening.GetConfigurationsFolderPath()).SetActiveLocation(missing);
                bool valid = true;

                // The stored folder is missing: the dialog opens on it, and taking it again is refused.
                Assert.Equal(1, Answering(Ok(), () => valid = ConfigManagerCutOpening.ValidateActiveLocation()));

                Assert.False(valid);
                Assert.False(Directory.Exists(missing));
                Assert.Equal(missing, ConfigManagerCutOpening.GetCOConfigurationsFolderPath());
            });
        }

        [Fact]
        public void FirstProStartCopiesTheLibraryConfigurationIntoThePersonalFolder()
        {
            InRunAppData(appData =>
            {
                var uiApp = new UIControlledApplication().UIApplication;
                uiApp.ActiveUIDocument = new UIDocument(uiApp.Application.OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "AddIn", "model.xml")));
                var core = new Core();
                GlobalParametersOpenings.AppVersion = AppVersionLevel.Pro;
                try
                {
                    core.Start(new cOpeningsConfiguration { UiApp = uiApp }); // the licence stand-in refuses: nothing runs
                    Assert.False(Directory.Exists(appData));

                    // Behind the check. The window itself is WPF, which does not load here.
                    Assert.Throws<FileNotFoundException>(() => core.StartProtected());
                }
                finally
                {
                    GlobalParametersOpenings.AppVersion = AppVersionLevel.Free;
                }

                string folder = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
                Assert.Equal(new[] { "Default Configuration.xml" }, Files(folder));
                Assert.Equal(Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), GlobalParametersOpenings.FileT4RCutOpeningSharedParameters),
                    ConfigurationVM.GetCurrentConfig().MainSettings.SharedParametersPath);
            });
        }

        [Fact]
        public void EachEditOfARangesEndInTheGridRenumbersTheRangesOnce()
        {
            OffsetsCollectionVM offsets = new OffsetsCollectionVM
            {
                Offsets = new ObservableCollectionWithItemChangeEvent<OffsetsVM>(new[] { new OffsetsVM(OpeningShape.Rectangle, 0, 0.2, 0, 0, 0), new OffsetsVM(OpeningShape.Rectangle, 0.2, 0.4, 0, 0, 0) })
            };
            int renumbered = 0;
            offsets.PropertyChanged += (s, e) => renumbered += e.PropertyName == nameof(OffsetsCollectionVM.Items) ? 1 : 0;

            // Ends typed one after another into the first row of the window's offsets grid.
            foreach (double to in new[] { 0.25, 0.3, 0.15, 0.2, 0.1 })
            {
                offsets.Offsets[0].To = to;
            }

            Assert.Equal(5, renumbered);
            Assert.Equal(new[] { 0, 0.1 }, offsets.Offsets.Select(o => o.From));
        }

        [Fact]
        public void EachEditOfAPipeInsulationThicknessSortsTheListOnce()
        {
            InsulationsCollectionPipesVM pipes = new ConfigurationVM().InsulationSettings.PipesInsulations;
            pipes.Insulations.Add(new InsulationPipeVM(0.02));
            pipes.Insulations.Add(new InsulationPipeVM(0.04));
            int sorted = 0;
            pipes.PropertyChanged += (s, e) => sorted += e.PropertyName == nameof(InsulationsCollectionPipesVM.Insulations) ? 1 : 0;

            // Thicknesses typed one after another into the last row of the window's pipe insulation list.
            foreach (double thickness in new[] { 0.05, 0.01, 0.03, 0.06, 0.05 })
            {
                pipes.Insulations.Last().Insulation = thickness;
            }

            Assert.Equal(5, sorted);
            Assert.Equal(pipes.Insulations.Select(i => i.Insulation).OrderBy(i => i), pipes.Insulations.Select(i => i.Insulation));
        }
    }
}
