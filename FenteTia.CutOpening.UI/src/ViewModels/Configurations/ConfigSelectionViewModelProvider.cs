/*
 * Builds the configuration selection view model used to pick a cut-opening configuration, choosing
 * one of two factories on the IsFree flag. In the free case a dummy factory works in NEW mode with
 * no storage location. Otherwise a repository factory works in MULTIUSE mode over a configurations
 * folder. Both branches get the same default-configuration factory and corrector.
 */
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using Prism.Events;

namespace FenteTia.CutOpening.UI.ViewModels.Configurations;

public class ConfigSelectionViewModelProvider
{
    public static ConfigurationSelectionViewModel<ConfigurationVM> Provide(IEventAggregator eventAggregator)
    {
        if (GlobalParametersOpenings.IsFree)
        {
            return new DummyRepositorySelectionViewModelFactory<ConfigurationVM>()
                .ConstructSelectionViewModel(
                    WorkMode.NEW,
                    eventAggregator,
                    new DefaultInterferenceConfigFactory(),
                    new ConfigurationCorrector());
        }
        // The folder path is only looked up on the non-free branch, where it becomes the
        // repository store.
        var store = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
        return new RepositorySelectionViewModelFactory<ConfigurationVM>()
            .ConstructSelectionViewModel(
                WorkMode.MULTIUSE,
                eventAggregator,
                store,
                null,
                new DefaultInterferenceConfigFactory(),
                new ConfigurationCorrector());
    }
}
