using System.IO;
using FenteTia.CommonControls.Services;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using Prism.Events;
using Xunit;

namespace FenteTia.CutOpening.Tests.Structural
{
    /// <summary>Opening configurations saved as XML files in the configurations folder and read back.</summary>
    [Collection("Application data")]
    public class ConfigurationVMTests
    {
        /// <summary>
        /// Runs <paramref name="action"/> with the configurations folder set to a new empty folder; the folder choice is
        /// kept in an application-data folder of this run only (other runs on the machine keep their own).
        /// </summary>
        private static T InConfigFolder<T>(Func<string, T> action)
        {
            string folder = Path.Combine(Path.GetTempPath(), "co-config-" + Guid.NewGuid().ToString("N"));
            string component = ConfigAppDomain.GetComponentName();
            ConfigAppDomain.SetComponentName("tests-" + Guid.NewGuid().ToString("N"));
            string toolFolder = ApplicationData.GetApplicationDataAndToolFolder();
            ConfigurePathsController.Create().SetInitialPersonalPath(ConfigManagerCutOpening.GetConfigurationsFolderPath()).SetActiveLocation(folder);
            try
            {
                return action(folder);
            }
            finally
            {
                ConfigAppDomain.SetComponentName(component);
                foreach (string f in new[] { folder, toolFolder }.Where(Directory.Exists)) Directory.Delete(f, true);
            }
        }

        private static ConfigurationVM MakeConfig(string name)
        {
            var config = new ConfigurationVM { ConfigurationName = name };
            config.MainSettings.AutoJoinAfterUpdate = true;
            config.BeamsConfig.MinDiameter = 0.25;
            config.RoundDuctsConfig.MarkRound = "RX";
            config.InsulationSettings.DuctsInsulations.Insulations.Add(new InsulationDuctVM(0.1));
            return config;
        }

        private static void AssertSameSettings(ConfigurationVM expected, ConfigurationVM actual)
        {
            Assert.NotNull(actual);
            Assert.Equal(expected.GUID, actual.GUID);
            Assert.Equal(expected.ConfigurationName, actual.ConfigurationName);
            Assert.True(actual.MainSettings.AutoJoinAfterUpdate);
            Assert.Equal(0.25, actual.BeamsConfig.MinDiameter);
            Assert.Equal("RX", actual.RoundDuctsConfig.MarkRound);
            Assert.Equal(new[] { 0.0, 0.1 }, actual.InsulationSettings.DuctsInsulations.Insulations.Select(i => i.Insulation));
        }

        [Fact]
        public void MetalFramingLooksUpTheRectangularDuctSettingsAsTheDuctInsulationMapsIt()
        {
            var insulation = new InsulationDuctVM(0.1) { ElementCat = ElementCategory.MEPLinearMetalFraming };

            Assert.Same(insulation.RectDuctSettings, insulation.OffsetJoinInterferenceSettings);
            Assert.Same(insulation.RectDuctSettings, insulation.GetOffsetJoinInterferenceSettingsVM(ElementCategory.MEPLinearMetalFraming));
        }

        [Fact]
        public void PersistedConfigurationIsReadBackByNameWithItsSettings()
        {
            InConfigFolder(folder =>
            {
                ConfigurationVM config = MakeConfig("Walls only");
                config.Persist();

                Assert.True(File.Exists(Path.Combine(folder, "Walls only.xml")));
                AssertSameSettings(config, ConfigurationVM.Get("Walls only"));
                return 0;
            });
        }

        [Fact]
        public void WindowSaveMakesTheConfigurationTheCurrentOne()
        {
            InConfigFolder(folder =>
            {
                MakeConfig("Alpha").Persist();
                ConfigurationVM config = MakeConfig("Chosen");
                var events = new EventAggregator();
                new CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels.RepositoryManagerFactory<ConfigurationVM>()
                    .ConstructRepositoryManager(events, folder, "", new DefaultInterferenceConfigFactory(), true);

                new ConfigurationTreeWindowVM(events, null, config).SaveConfig();

                AssertSameSettings(config, ConfigurationVM.GetCurrentConfig());
                return 0;
            });
        }

        [Fact]
        public void EmptyFolderGivesTheBuiltInDefault()
        {
            ConfigurationVM current = InConfigFolder(folder => ConfigurationVM.GetCurrentConfig());

            Assert.True(current.IsPedefinedConfig);
            Assert.Equal("Default Configuration", current.ConfigurationName);
        }
    }
}
