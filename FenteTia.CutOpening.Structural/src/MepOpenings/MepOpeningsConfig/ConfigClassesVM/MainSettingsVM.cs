/*
 * Holds the general bindable options saved as MainSettings in XML: dialog mode, presence and
 * family-symbol checks, auto-join after update, clearing approval parameters and the shared
 * parameters file path. When the path is blank, it falls back to a default file name from the
 * application data location. A browse command lets the user pick a .txt file to replace it. Three
 * parameter descriptors are bindable but tagged XmlIgnore, as are the notification flag and both
 * commands. Each command is created lazily the first time it is read.
 */
using FenteTia.CutOpening.Structural.Models;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("MainSettings")]
    public class MainSettingsVM : BindableBase
    {
        private bool _showNotificationCircle;
        /// <summary>
        /// Modeless dialogs are on by default, while the other flags start false.
        /// </summary>
        private bool _useModelessDialogs = true;
        private bool _checkCuttingElementsPresence;
        private bool _autoJoinAfterUpdate;
        private bool _checkOpeningFamilySymbol;
        private bool _clearApprovalParameters;
        private string _sharedParametersPath = "";
        private ParameterInfoBase _markParameter;
        private ParameterInfoBase _shapeParameter;
        private ParameterInfoBase _elevationParameter;


        #region Properties
        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set => SetProperty(ref _showNotificationCircle, value);
        }

        public bool UseModelessDialogs
        {
            get => _useModelessDialogs;
            set => SetProperty(ref _useModelessDialogs, value);
        }

        public bool CheckCuttingElementsPresence
        {
            get => _checkCuttingElementsPresence;
            set => SetProperty(ref _checkCuttingElementsPresence, value);
        }

        public bool AutoJoinAfterUpdate
        {
            get => _autoJoinAfterUpdate;
            set => SetProperty(ref _autoJoinAfterUpdate, value);
        }

        public bool CheckOpeningFamilySymbol
        {
            get => _checkOpeningFamilySymbol;
            set => SetProperty(ref _checkOpeningFamilySymbol, value);
        }

        public bool ClearApprovalParameters
        {
            get => _clearApprovalParameters;
            set => SetProperty(ref _clearApprovalParameters, value);
        }

        public string SharedParametersPath
        {
            get
            {
                // Reading the path fills a blank or whitespace value with the default file name
                // and stores it in the field. The getter therefore changes state without raising a
                // change notice.
                if (String.IsNullOrWhiteSpace(_sharedParametersPath))
                {
                    _sharedParametersPath = Utilities.AppDomainUtils.ApplicationData.GetFileName(GlobalParametersOpenings.FileT4RCutOpeningSharedParameters, false);
                }
                return _sharedParametersPath;
            }
            set => SetProperty(ref _sharedParametersPath, value);
        }

        [XmlElement("MarkParameter")]
        [XmlIgnore]
        public ParameterInfoBase MarkParameter
        {
            get => _markParameter;
            set => SetProperty(ref _markParameter, value);
        }

        [XmlElement("ShapeParameter")]
        [XmlIgnore]
        public ParameterInfoBase ShapeParameter
        {
            get => _shapeParameter;
            set => SetProperty(ref _shapeParameter, value);
        }

        [XmlElement("ElevationParameter")]
        [XmlIgnore]
        public ParameterInfoBase ElevationParameter
        {
            get => _elevationParameter;
            set => SetProperty(ref _elevationParameter, value);
        }
        #endregion

        #region Constructors


        #endregion
        #region Commands
        [XmlIgnore]
        private ICommand _selectParameter;
        [XmlIgnore]
        public ICommand SelectParameter
        {
            get
            {
                // Created once on first read; its can-execute delegate returns true.
                if (_selectParameter == null)
                {
                    _selectParameter = new RelayCommandWithRS(param =>
                    {
                        InvokeParameterSelection(param);
                    }, (param => true));
                }

                return _selectParameter;
            }
            set => _selectParameter = value;
        }

        public void InvokeParameterSelection(object parameters)
        {
        }

        [XmlIgnore]
        private ICommand _browseForSharedParametersFile;
        [XmlIgnore]
        public ICommand BrowseForSharedParametersFile
        {
            get
            {
                if (_browseForSharedParametersFile == null)
                {
                    // Runs the browse on execute and ignores the command parameter.
                    _browseForSharedParametersFile = new RelayCommandWithRS(param =>
                    {
                        InvokeBrowseForSharedParametersFile();
                    }, (param => true));
                }

                return _browseForSharedParametersFile;
            }
            set => _browseForSharedParametersFile = value;
        }

        /// <summary>
        /// Browse for shared parameters file
        /// </summary>
        public void InvokeBrowseForSharedParametersFile()
        {
            try
            {
                // Passes the raw field, not the property, as the starting path. The result goes
                // through the setter and raises a notice, and an exception from the browse leaves
                // the path unchanged.
                SharedParametersPath = BrowseUtilities.BrowseForFilePath(_sharedParametersPath, "TXT files (*.txt)|*.txt");
            }
            catch
            {
                /*ignored*/
            }
        }

        #endregion
    }
}
