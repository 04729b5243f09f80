using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CommonControls.UI.TreeConfiguration;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using FenteTia.Global;
using FenteTia.Repository.Configuration;
using Autodesk.Revit.UI;
using Prism.Events;
using System;
using System.Windows;
using FenteTia.Wpf.Preload;
using FenteTia.DataAnalytics.GoogleAnalytics;
using System.Windows.Media.Animation;
#if BRXAPI
using FenteTia.MepUtils.BrxUtils;
#else
using Autodesk.Revit.DB;
#endif

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig
{
    public class TMainWindow2SCutOpeningShower : TMainWindow2Shower<ConfigurationTreeWindowVM>
    {
#if BRXAPI
    public TMainWindow2SCutOpeningShower(MDocument doc, string activateConfiguration="") : base("60166945-F6C8-46F0-AF09-9769F1C218A5")

#else
        public TMainWindow2SCutOpeningShower(Document doc, string activateConfiguration = "") : base("60166945-F6C8-46F0-AF09-9769F1C218A5")
#endif
        {
            
            
        }
        public static bool? ShowForm(string title, UIApplication uiApp, string helpURl)
        {
            var wrapper = new TMainWindow2Shower<ConfigurationTreeWindowVM>("60166945-F6C8-46F0-AF09-9769F1C218A5");
            if (wrapper.WasAlreadyOpened)
                return null;

            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Source = new Uri("pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/ConfigTemplates/ConfigTemplates.xaml", UriKind.RelativeOrAbsolute);
            wrapper.Form.Resources.MergedDictionaries.Add(resourceDictionary);

            var docHolder = new DocumentContainer(uiApp);
            IEventAggregator eventAggregator = new EventAggregator();
            string defaultTreeDataFolder = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();

            var rpm = new RepositoryManagerFactory<ConfigurationVM>().ConstructRepositoryManager(eventAggregator, defaultTreeDataFolder, "", new DefaultInterferenceConfigFactory(), true);
          
            
            wrapper.ConfigManager = new TreeConfigMainWindowWithRepositoryManager<ConfigurationVM, ConfigurationTreeWindowVM>(wrapper.Form, docHolder, rpm, eventAggregator, ConstructCurrentViewModel);

            wrapper.Form.DocHolder = docHolder;
            wrapper.Form.BindCurrentConfig(
                 wrapper.ConfigManager.GetCurentConfigVM());

            wrapper.Form.Width = 1151;
            wrapper.Form.Height = 700;
            wrapper.Form.HelpUrl = helpURl;

            wrapper.Form.Title = title;

            wrapper.Form.BindWindowSettingsToFile("CutOpeningConfigWindowSettings.xml", saveOnClosing: true, loadFile: true);

            wrapper.Form.AttachGATrakcingToWindow();

            return wrapper.Form.ShowDialog();
        }

        public static ConfigurationTreeWindowVM ConstructCurrentViewModel(IEventAggregator eventAggregator, DocumentContainer docH, ConfigurationVM currentConfig)
        {
            return new ConfigurationTreeWindowVM(eventAggregator, docH, currentConfig);
        }

        /// <summary>
        /// The only difference of this form and method 'ShowForm' is that it does not construct a configuration for the window if None was provided,which was not correct for Edit mode 
        /// </summary>
        public static ConfigurationVM ShowFormForConfigEdit(string title, UIApplication uiApp, string helpURl
            , ConfigurationVM initialConfig, FormState formState)
        {
            Preloader.Load();

            var wrapper = new TMainWindow2Shower<ConfigurationTreeWindowVM>("60166945-F6C8-46F0-AF09-9769F1C218A5");
            if (wrapper.WasAlreadyOpened)
                return null;

            var resourceDictionary = new ResourceDictionary();
            resourceDictionary.Source = new Uri("pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/ConfigTemplates/ConfigTemplates.xaml", UriKind.RelativeOrAbsolute);
            wrapper.Form.Resources.MergedDictionaries.Add(resourceDictionary);

            var docHolder = new DocumentContainer(uiApp);
            IEventAggregator eventAggregator = new EventAggregator();
            string defaultTreeDataFolder = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();



            var rpm = new RepositoryManagerFactory<ConfigurationVM>().ConstructRepositoryManager(eventAggregator, defaultTreeDataFolder, "", new DefaultInterferenceConfigFactory(), true);

            wrapper.ConfigManager = new TreeConfigMainWindowWithRepositoryManager<ConfigurationVM, ConfigurationTreeWindowVM>(wrapper.Form, docHolder, rpm, eventAggregator, ConstructCurrentViewModel, formState);

            wrapper.Form.DocHolder = new DocumentContainer(uiApp);
            if (initialConfig != null)
                wrapper.Form.BindCurrentConfig(new ConfigurationTreeWindowVM(eventAggregator, docHolder, initialConfig));


            wrapper.Form.Width = 1151;
            wrapper.Form.Height = 700;
            wrapper.Form.HelpUrl = helpURl;

            wrapper.Form.Title = title;

            wrapper.Form.BindWindowSettingsToFile("CutOpeningConfigWindowSettings.xml");

            var res = wrapper.Form.ShowDialog();

            if (res != null)
                if (res == true)
                    return wrapper.ConfigManager.GetCurentConfigVM().SAS;

            return null;
        }
    }
}
