/*
 * Holds one complete cut-opening configuration: main settings, insulation settings and one
 * CommonSettingsVM per element category, bound to the UI and stored as XML. The constructor seeds
 * defaults, and the lazy getters put a default back whenever a category slot is null.
 * GetCommonSettings maps an ICutter's SourceCategory, and for plain metal framing also its Shape,
 * to one of those slots. Persist, Get and GetConfig write and read XML files, GetCopy clones
 * through an XML round trip, and GetCurrentConfig asks the repository manager for the active
 * configuration, with DefaultInterferenceConfigFactory supplying the predefined entry. Persist,
 * Get and GetConfig catch every exception, so failure shows only as a null result or, for Persist,
 * not at all.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Repository.Configuration;
using FenteTia.Repository.Configuration.Interfaces;
using FenteTia.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.SerializationUtils;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// The XML type name is "Configuration", whatever the class is called.
    /// </summary>
    [XmlType("Configuration")]
    public class ConfigurationVM : BindableBase, IXmlConfiguration, IConfiguration
    {
        #region private members

        /// <summary>
        /// Each instance starts with a fresh random GUID until the GUID setter replaces it, as
        /// DefaultInterferenceConfigFactory does for the predefined entry.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();
        private string _configurationName = "";
        private MainSettingsVM _mainSettings = new MainSettingsVM();
        private InsulationSettingsVM _insulationSettings = new InsulationSettingsVM();
        /// <summary>
        /// Every category slot starts with a settings object tagged with its own ElementCategory,
        /// so GetCommonSettings never returns an untagged object for a matched category unless a
        /// slot was replaced.
        /// </summary>
        private CommonSettingsVM _rectangularDuctsConfig = new CommonSettingsVM(ElementCategory.RectangularDuct);
        private CommonSettingsVM _roundDuctsConfig = new CommonSettingsVM(ElementCategory.RoundDuct);
        private CommonSettingsVM _ovalDuctsConfig = new CommonSettingsVM(ElementCategory.OvalDuct);
        private CommonSettingsVM _pipesFireProtectionConfig = new CommonSettingsVM(ElementCategory.FireProtectionPipe);
        private CommonSettingsVM _pipesPlumbingConfig = new CommonSettingsVM(ElementCategory.PlumbingPipe);
        private CommonSettingsVM _pipesSanitaryConfig = new CommonSettingsVM(ElementCategory.SanitaryPipe);
        private CommonSettingsVM _pipesHydronicConfig = new CommonSettingsVM(ElementCategory.HydronicPipe);
        private CommonSettingsVM _pipesOtherConfig = new CommonSettingsVM(ElementCategory.OtherPipe);
        private CommonSettingsVM _cableTraysConfig = new CommonSettingsVM(ElementCategory.CableTray);
        private CommonSettingsVM _conduitsConfig = new CommonSettingsVM(ElementCategory.Conduit);
        private CommonSettingsVM _beamsConfig = new CommonSettingsVM(ElementCategory.Beam);

        /// <summary>
        /// Set to true by DefaultInterferenceConfigFactory for the predefined configuration it
        /// builds.
        /// </summary>
        private bool _isPedefinedConfig;

        #endregion
        #region default configuration
        /// <summary>
        /// This is a bare file name, not a full path, and only GetConfig uses it. Persist and Get
        /// build their paths from the configurations folder instead.
        /// </summary>
        private static string _configFileName = "DefaultConfiguration.xml";

        /// <summary>
        /// Seeds each of the five insulation lists with one entry of thickness 0. It then assigns
        /// mark captions per category from CutOpeningMui, each lookup passing a short code such as
        /// "PP" as its second argument. Oval ducts get no mark here, and rectangular ducts, cable
        /// trays and beams get only MarkRectangle.
        /// </summary>
        public ConfigurationVM()
        {
            // For the cable tray and conduit entries below, the 0 passed in goes straight into the
            // Insulation field.
            InsulationDuctVM idvm = new InsulationDuctVM(0);
            _insulationSettings.DuctsInsulations.Insulations.Add(idvm);

            InsulationPipeVM ipvm = new InsulationPipeVM(0);
            _insulationSettings.PipesInsulations.Insulations.Add(ipvm);

            InsulationCableTrayVM ictvm = new InsulationCableTrayVM(0);
            _insulationSettings.CableTraysInsulations.Insulations.Add(ictvm);

            InsulationConduitVM iconvm = new InsulationConduitVM(0);
            _insulationSettings.ConduitsInsulations.Insulations.Add(iconvm);

            InsulationConduitVM ibvm = new InsulationConduitVM(0);
            _insulationSettings.BeamsInsulations.Insulations.Add(ibvm);

            _rectangularDuctsConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingDuct", "D");
            _roundDuctsConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingDuct", "D");
            _roundDuctsConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingRoundDuct", "RD");

            _pipesFireProtectionConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingRoundPipesFireProtection", "PFP");
            _pipesFireProtectionConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingRoundPipesFireProtection", "PFP");

            _pipesPlumbingConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingPipesPlumbing", "PP");
            _pipesPlumbingConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingPipesPlumbingRound", "PP");

            _pipesSanitaryConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingPipesSanitary", "PS");
            _pipesSanitaryConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingPipesSanitaryRound", "PS");

            _pipesHydronicConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingPipesHydronic", "PH");
            _pipesHydronicConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingPipesHydronicRound", "PH");

            _pipesOtherConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingPipesOther", "PO");
            _pipesOtherConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingPipesOtherRound", "PO");

            _cableTraysConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingCableTrays", "CT");

            _conduitsConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingDuct", "C");
            _conduitsConfig.MarkRound = CutOpeningMui.GetString("globalCaptionMarkingDuct", "C");

            _beamsConfig.MarkRectangle = CutOpeningMui.GetString("globalCaptionMarkingBeam", "SB");
        }

        #endregion

        #region properties

        /// <summary>
        /// GUID of the configuration
        /// </summary>
        public string GUID { get => _guid; set => _guid = value; }
        /// <summary>
        /// Configuration name in the config manager
        /// </summary>
        public string ConfigurationName { get => _configurationName; set => _configurationName = value; }

        // if true the config can't be edited
        public bool IsPedefinedConfig { get => _isPedefinedConfig; set => _isPedefinedConfig = value; }

        [XmlElement("MainSettings")]
        public MainSettingsVM MainSettings
        {
            get => _mainSettings;
            set => this.SetProperty(ref _mainSettings, value);
        }

        [XmlElement("InsulationSettings")]
        public InsulationSettingsVM InsulationSettings
        {
            get => _insulationSettings;
            set => this.SetProperty(ref _insulationSettings, value);
        }

        /// <summary>
        /// Lazy getter: if the field is null, for instance after a null assignment, a new
        /// CommonSettingsVM for this category is created and kept. That new object carries only the
        /// category, not the marks the constructor assigns. Every category property below follows
        /// the same pattern.
        /// </summary>
        [XmlElement("CommonSettingsRectangularDucts")]
        public CommonSettingsVM RectangularDuctsConfig
        {
            get
            {
                if (_rectangularDuctsConfig != null)
                    return _rectangularDuctsConfig;
                _rectangularDuctsConfig = new CommonSettingsVM(ElementCategory.RectangularDuct);
                return _rectangularDuctsConfig;
            }
            set => this.SetProperty(ref _rectangularDuctsConfig, value);
        }

        [XmlElement("CommonSettingsRoundDucts")]
        public CommonSettingsVM RoundDuctsConfig
        {
            get
            {
                if (_roundDuctsConfig != null)
                    return _roundDuctsConfig;
                _roundDuctsConfig = new CommonSettingsVM(ElementCategory.RoundDuct);
                return _roundDuctsConfig;
            }
            set => this.SetProperty(ref _roundDuctsConfig, value);
        }

        [XmlElement("CommonSettingsOvalDucts")]
        public CommonSettingsVM OvalDuctsConfig
        {
            get
            {
                if (_ovalDuctsConfig != null)
                    return _ovalDuctsConfig;
                _ovalDuctsConfig = new CommonSettingsVM(ElementCategory.OvalDuct);
                return _ovalDuctsConfig;
            }
            set => this.SetProperty(ref _ovalDuctsConfig, value);
        }

        [XmlElement("CommonSettingsPipesFireProtection")]
        public CommonSettingsVM PipesFireProtectionConfig
        {
            get
            {
                if (_pipesFireProtectionConfig != null)
                    return _pipesFireProtectionConfig;
                _pipesFireProtectionConfig = new CommonSettingsVM(ElementCategory.FireProtectionPipe);
                return _pipesFireProtectionConfig;
            }
            set => this.SetProperty(ref _pipesFireProtectionConfig, value);
        }

        [XmlElement("CommonSettingsPipesPlumbing")]
        public CommonSettingsVM PipesPlumbingConfig
        {
            get
            {
                if (_pipesPlumbingConfig != null)
                    return _pipesPlumbingConfig;
                _pipesPlumbingConfig = new CommonSettingsVM(ElementCategory.PlumbingPipe);
                return _pipesPlumbingConfig;
            }
            set => this.SetProperty(ref _pipesPlumbingConfig, value);
        }

        [XmlElement("CommonSettingsPipesSanitary")]
        public CommonSettingsVM PipesSanitaryConfig
        {
            get
            {
                if (_pipesSanitaryConfig != null)
                    return _pipesSanitaryConfig;
                _pipesSanitaryConfig = new CommonSettingsVM(ElementCategory.SanitaryPipe);
                return _pipesSanitaryConfig;
            }
            set => this.SetProperty(ref _pipesSanitaryConfig, value);
        }

        [XmlElement("CommonSettingsPipesHydronic")]
        public CommonSettingsVM PipesHydronicConfig
        {
            get
            {
                if (_pipesHydronicConfig != null)
                    return _pipesHydronicConfig;
                _pipesHydronicConfig = new CommonSettingsVM(ElementCategory.HydronicPipe);
                return _pipesHydronicConfig;
            }
            set => this.SetProperty(ref _pipesHydronicConfig, value);
        }

        [XmlElement("CommonSettingsPipesOther")]
        public CommonSettingsVM PipesOtherConfig
        {
            get
            {
                if (_pipesOtherConfig != null)
                    return _pipesOtherConfig;
                _pipesOtherConfig = new CommonSettingsVM(ElementCategory.OtherPipe);
                return _pipesOtherConfig;
            }
            set => this.SetProperty(ref _pipesOtherConfig, value);
        }

        [XmlElement("CommonSettingsCableTrays")]
        public CommonSettingsVM CableTraysConfig
        {
            get
            {
                if (_cableTraysConfig != null)
                    return _cableTraysConfig;
                _cableTraysConfig = new CommonSettingsVM(ElementCategory.CableTray);
                return _cableTraysConfig;
            }

            set => this.SetProperty(ref _cableTraysConfig, value);
        }

        [XmlElement("CommonSettingsConduits")]
        public CommonSettingsVM ConduitsConfig
        {
            get
            {
                if (_conduitsConfig != null)
                    return _conduitsConfig;
                _conduitsConfig = new CommonSettingsVM(ElementCategory.Conduit);
                return _conduitsConfig;
            }
            set => this.SetProperty(ref _conduitsConfig, value);
        }

        [XmlElement("CommonSettingsBeams")]
        public CommonSettingsVM BeamsConfig
        {
            get
            {
                if (_beamsConfig != null)
                    return _beamsConfig;
                _beamsConfig = new CommonSettingsVM(ElementCategory.Beam);
                return _beamsConfig;
            }
            set => this.SetProperty(ref _beamsConfig, value);
        }
        #endregion

        /// <summary>
        /// Writes this configuration as XML into the configurations folder, creating the folder
        /// first if it is missing. The file is named after name when that is non-blank, otherwise
        /// after ConfigurationName. For example, ConfigurationName "Office" with name "" gives
        /// "Office.xml", while name "Copy 1" gives "Copy 1.xml". Any exception is caught, so
        /// callers get no signal that the write failed.
        /// </summary>
        public void Persist(string name = "")
        {
            // Save the configuration
            try
            {
                string xmlConfigPath = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();
                if (!System.IO.Directory.Exists(xmlConfigPath))
                {
                    System.IO.Directory.CreateDirectory(xmlConfigPath);
                }

                // The file becomes "DefaultConfiguration.xml", the file Get reads for this name,
                // only when both the stored name and the argument are "Default Configuration".
                // With name left empty, the same configuration would be written to "Default
                // Configuration.xml" instead.
                if (ConfigurationName == "Default Configuration" && name == "Default Configuration")
                    name = "DefaultConfiguration";

                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(xmlConfigPath, ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(xmlConfigPath, name + ".xml"));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the file named after configurationName from the configurations folder, mapping
        /// "Default Configuration" to "DefaultConfiguration.xml" to match Persist. Returns null
        /// when reading throws or when the result is not a ConfigurationVM.
        /// </summary>
        public static ConfigurationVM Get(string configurationName)
        {
            try
            {
                if (configurationName == "Default Configuration")
                    return ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationVM), System.IO.Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), @"DefaultConfiguration.xml")) as ConfigurationVM;

                return ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationVM), System.IO.Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), configurationName + ".xml")) as ConfigurationVM;
            }
            catch
            {
            }
            // Reached only when reading threw, because both paths in the try return.
            return null;
        }

        /// <summary>
        /// Loads _configFileName through ApplicationData.DeserializeXml and falls back to a freshly
        /// constructed default configuration when nothing usable comes back. An exception instead
        /// leaves config null, so callers must handle a null return.
        /// </summary>
        public static ConfigurationVM GetConfig()
        {
            // The last persisted configuration
            ConfigurationVM config = null;
            try
            {
                // The pattern test fails for a null result as well as for an object of another
                // type, so both cases end in new ConfigurationVM().
                if ((ApplicationData.DeserializeXml(typeof(ConfigurationVM), _configFileName) is ConfigurationVM loadedConfig) == false)
                {
                    config = new ConfigurationVM();
                }
                else
                {
                    config = loadedConfig;
                }
            }
            catch
            {
            }

            return config;
        }

        /// <summary>
        /// Clones by serializing this instance to XML and deserializing the text. The copy shares
        /// no object with the original and holds only what that serializer writes. Exceptions from
        /// either step are not caught here.
        /// </summary>
        public ConfigurationVM GetCopy()
        {
            return Serializer.DeserializeXml(Revit.Extentions.Utilities.Serializer.SerializeXml(this), typeof(ConfigurationVM)) as ConfigurationVM;
        }

        /// <summary>
        /// Picks the per-category settings slot for a cutter. Categories without their own slot
        /// borrow one: Generic uses the other-pipes settings, and linear and round metal framing
        /// use the rectangular and round duct settings. Returns null for an unlisted category, and
        /// also when element is null, because the resulting exception is caught below.
        /// </summary>
        public CommonSettingsVM GetCommonSettings(ICutter element)
        {
            CommonSettingsVM commonSettings = null;

            try
            {
                switch (element.SourceCategory)
                {
                    case ElementCategory.RectangularDuct:
                        commonSettings = RectangularDuctsConfig;
                        break;
                    case ElementCategory.RoundDuct:
                        commonSettings = RoundDuctsConfig;
                        break;
                    case ElementCategory.OvalDuct:
                        commonSettings = OvalDuctsConfig;
                        break;
                    case ElementCategory.FireProtectionPipe:
                        commonSettings = PipesFireProtectionConfig;
                        break;
                    case ElementCategory.HydronicPipe:
                        commonSettings = PipesHydronicConfig;
                        break;
                    case ElementCategory.PlumbingPipe:
                        commonSettings = PipesPlumbingConfig;
                        break;
                    case ElementCategory.SanitaryPipe:
                        commonSettings = PipesSanitaryConfig;
                        break;
                    case ElementCategory.OtherPipe:
                        commonSettings = PipesOtherConfig;
                        break;
                    case ElementCategory.Conduit:
                        commonSettings = ConduitsConfig;
                        break;
                    case ElementCategory.CableTray:
                        commonSettings = CableTraysConfig;
                        break;
                    case ElementCategory.Beam:
                        commonSettings = BeamsConfig;
                        break;
                    case ElementCategory.Generic:
                        commonSettings = PipesOtherConfig;
                        break;
                    case ElementCategory.MEPLinearMetalFraming:
                        commonSettings = RectangularDuctsConfig;
                        break;
                    case ElementCategory.MEPRoundMetalFraming:
                        commonSettings = RoundDuctsConfig;
                        break;
                    case ElementCategory.MEPMetalFraming:
                        // A Rectangular shape maps to the cable tray settings; every other shape
                        // maps to the conduit settings.
                        commonSettings = element.Shape == OpeningShape.Rectangular ? CableTraysConfig : ConduitsConfig;
                        break;
                    case ElementCategory.Table:
                        // Table gets a new, unconfigured CommonSettingsVM on each call, so changes
                        // made to it are kept nowhere in this configuration.
                        return new CommonSettingsVM();
                }
            }
            catch
            {
                // ignored
            }

            // Still null here if no case matched or an exception was caught.
            return commonSettings;
        }

        /// <summary>
        /// Asks each of the five insulation groups to adjust its entries through its own
        /// CorrectSettingsIfNeeded, skipping groups that are null. The groups run in the listed
        /// order inside one try, so if one throws, the later groups are not reached and no
        /// exception reaches the caller.
        /// </summary>
        public void CorrectSettingsIfNeeded()
        {
            try
            {
                if (InsulationSettings != null)
                {
                    InsulationSettings.BeamsInsulations?.CorrectSettingsIfNeeded();
                    InsulationSettings.CableTraysInsulations?.CorrectSettingsIfNeeded();
                    InsulationSettings.ConduitsInsulations?.CorrectSettingsIfNeeded();
                    InsulationSettings.DuctsInsulations?.CorrectSettingsIfNeeded();
                    InsulationSettings.PipesInsulations?.CorrectSettingsIfNeeded();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the active configuration through RepositoryManagerFactory for the
        /// configurations folder. DefaultInterferenceConfigFactory is passed in to build the
        /// predefined entry.
        /// </summary>
        public static ConfigurationVM GetCurrentConfig()
        {
            string configurationsFolderPath = ConfigManagerCutOpening.GetCOConfigurationsFolderPath();

            return new RepositoryManagerFactory<ConfigurationVM>().GetCurrentConfig(configurationsFolderPath, null, new DefaultInterferenceConfigFactory());
        }

    }

    /// <summary>
    /// Builds the predefined configuration list, which holds a single default ConfigurationVM
    /// marked as predefined.
    /// </summary>
    public class DefaultInterferenceConfigFactory : Repository.Data.Factory.Interfaces.IFactory<List<ConfigurationVM>>
    {
        public List<ConfigurationVM> Construct()
        {
            var cfgs = new ConfigurationVM();

            cfgs.ConfigurationName = RepositoryManager<ConfigurationVM>.DefaultConfigurationName;
            // Replaces the random GUID from the field initializer with the repository's
            // non-savable GUID, and uses the repository's default configuration name.
            cfgs.GUID = RepositoryManager<ConfigurationVM>.NonSavableConfigurationGuid;
            cfgs.IsPedefinedConfig = true;

            return new List<ConfigurationVM> { cfgs };
        }
    }
}
