/*
 * View-model for one conduit insulation entry, pairing an XML-stored Insulation thickness with its
 * own OffsetJoinInterferenceSettingsVM. The selection, edit and notification flags stay out of
 * XML. OffsetJoinInterferenceSettings and GetOffsetJoinInterferenceSettingsVM expose the object
 * held in ConduitSettings, which CorrectSettingsIfNeeded adjusts using the current Insulation.
 * ConfigurationVM also uses this type for its beams insulation entry.
 */
using System;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("InsulationConduit")]
    public class InsulationConduitVM : BindableBase, IInsulation
    {
        private bool _showNotificationCircle;
        private bool _isSelected;
        private bool _isSelectedEdited;
        private double _insulation;
        /// <summary>
        /// Begins as "0", is set apart from _insulation and is excluded from XML.
        /// </summary>
        private string _insulationDisplay = "0";

        [XmlIgnore]
        public bool ShowNotificationCircle { get => _showNotificationCircle; set => _showNotificationCircle = value; }

        [XmlIgnore]
        public bool IsSelected { get => _isSelected; set => _isSelected = value; }

        [XmlIgnore]
        public bool IsSelectedCellEdited { get => _isSelectedEdited; set => _isSelectedEdited = value; }

        /// <summary>
        /// Insulation and ConduitSettings are set through SetProperty, while the flags and
        /// InsulationDisplay assign their fields directly.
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
        /// Points at ConduitSettings. XmlIgnore keeps the shared object from appearing twice in the
        /// XML.
        /// </summary>
        [XmlIgnore]
        public OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings { get => ConduitSettings; set => ConduitSettings = value; }

        #region MEP Insulation preperties
        [XmlElement("ConduitSettings")]
        public OffsetJoinInterferenceSettingsVM ConduitSettings
        {
            get => _conduitSettings;
            set => this.SetProperty(ref _conduitSettings, value);
        }
        private OffsetJoinInterferenceSettingsVM _conduitSettings = new OffsetJoinInterferenceSettingsVM();
        #endregion

        public InsulationConduitVM()
        {
        }

        public InsulationConduitVM(double insulation)
        {
            _insulation = insulation;
        }

        public InsulationConduitVM(double insulation, bool markForNotify)
            : this(insulation)
        {
            _showNotificationCircle = markForNotify;
        }

        /// <summary>
        /// The requested category plays no part in the result; the single ConduitSettings object is
        /// returned.
        /// </summary>
        public OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory elementCategory)
        {
            return ConduitSettings;
        }

        public void CorrectSettingsIfNeeded()
        {
            try
            {
                // Does nothing when ConduitSettings is null, and any exception thrown while
                // adjusting is swallowed.
                ConduitSettings?.CorrectSettingsIfNeeded(Insulation);
            }
            catch (Exception)
            {
            }
        }
    }
}
