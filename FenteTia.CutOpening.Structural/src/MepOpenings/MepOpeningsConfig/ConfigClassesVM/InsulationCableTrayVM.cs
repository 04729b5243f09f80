/*
 * View-model for one cable tray insulation entry: an Insulation thickness written to XML, plus the
 * OffsetJoinInterferenceSettingsVM that belongs to that thickness. The UI selection and
 * notification flags are marked XmlIgnore. The interface-facing OffsetJoinInterferenceSettings and
 * GetOffsetJoinInterferenceSettingsVM both hand out the object stored under the CableTraySettings
 * element, and CorrectSettingsIfNeeded passes the current Insulation to that object.
 */
using System;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("InsulationCableTray")]
    public class InsulationCableTrayVM : BindableBase, IInsulation
    {
        private bool _showNotificationCircle;
        private bool _isSelected;
        private bool _isSelectedEdited;
        private double _insulation;
        /// <summary>
        /// Starts as "0" separately from _insulation and is not written to XML.
        /// </summary>
        private string _insulationDisplay = "0";

        [XmlIgnore]
        public bool ShowNotificationCircle { get => _showNotificationCircle; set => _showNotificationCircle = value; }

        [XmlIgnore]
        public bool IsSelected { get => _isSelected; set => _isSelected = value; }

        [XmlIgnore]
        public bool IsSelectedCellEdited { get => _isSelectedEdited; set => _isSelectedEdited = value; }

        /// <summary>
        /// Only Insulation and CableTraySettings go through SetProperty; the flags and
        /// InsulationDisplay write their fields directly.
        /// </summary>
        public double Insulation
        {
            get => _insulation;
            set => this.SetProperty(ref _insulation, value);
        }
        

        [XmlIgnore]
        public string InsulationDisplay
        {
            get => _insulationDisplay;
            set => _insulationDisplay = value;
        }

        [XmlIgnore]
        public ElementCategory ElementCat { get; set; }

        /// <summary>
        /// Alias of CableTraySettings. It is ignored by XML, so the settings object is written only
        /// once, under the CableTraySettings element.
        /// </summary>
        [XmlIgnore]
        public OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings { get => CableTraySettings; set => CableTraySettings = value; }

        #region MEP Insulation preperties
        [XmlElement("CableTraySettings")]
        public OffsetJoinInterferenceSettingsVM CableTraySettings
        {
            get => _cableTraySettings;
            set => this.SetProperty(ref _cableTraySettings, value);
        }
        private OffsetJoinInterferenceSettingsVM _cableTraySettings = new OffsetJoinInterferenceSettingsVM();
        #endregion

        public InsulationCableTrayVM()
        {
        }

        public InsulationCableTrayVM(double insulation)
        {
            _insulation = insulation;
        }

        public InsulationCableTrayVM(double insulation, bool markForNotify)
            : this(insulation)
        {
            _showNotificationCircle = markForNotify;
        }

        /// <summary>
        /// The category argument is ignored, so every category receives the same settings object.
        /// </summary>
        public OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory elementCategory)
        {
            return CableTraySettings;
        }

        public void CorrectSettingsIfNeeded()
        {
            try
            {
                // Skipped when the settings were set to null, and any exception from the
                // adjustment is swallowed.
                CableTraySettings?.CorrectSettingsIfNeeded(Insulation);
            }
            catch (Exception)
            {
            }
        }
    }
}
