/*
 * Groups the offset, join-opening and interference-check settings collections into one bindable
 * object serialized to XML under fixed element names. Setters go through SetProperty, and
 * CorrectSettingsIfNeeded hands one insulation value to all three collections.
 */
using FenteTia.Wpf.Extensions.Base;
using System;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    public class OffsetJoinInterferenceSettingsVM : BindableBase
    {
        private OffsetsCollectionVM _offsets = new OffsetsCollectionVM();
        private JoinOpeningsCollectionVM _joinOpenings = new JoinOpeningsCollectionVM();
        private InterferenceCheckCollection _interference = new InterferenceCheckCollection();
        private bool _showNotificationCircle;

        /// <summary>
        /// Excluded from XML, so this state is never saved or restored with the settings.
        /// </summary>
        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get { return _showNotificationCircle; }
            set { SetProperty(ref _showNotificationCircle, value); }
        }

        [XmlElement("DefaultCutOpeningOffsets")]
        public OffsetsCollectionVM Offsets
        {
            get
            {
                // Recreates the collection if null was assigned, so readers of Offsets never get
                // null; JoinOpenings and Interference lack this guard.
                if (_offsets == null)
                {
                    _offsets = new OffsetsCollectionVM();
                }
                return _offsets;
            }
            set { SetProperty(ref _offsets, value); }
        }

        [XmlElement("JoinOpenings")]
        public JoinOpeningsCollectionVM JoinOpenings
        {
            get { return _joinOpenings; }
            set { SetProperty(ref _joinOpenings, value); }
        }

        [XmlElement("InterferenceCheck")]
        public InterferenceCheckCollection Interference
        {
            get { return _interference; }
            set { SetProperty(ref _interference, value); }
        }

        public OffsetJoinInterferenceSettingsVM() { }

        /// <summary>
        /// Corrects all settings in JoinOpenings, Offsets, and Interference for the given insulation
        /// </summary>
        public void CorrectSettingsIfNeeded(double insulation)
        {
            try
            {
                // Order is Offsets, JoinOpenings, Interference; null collections are skipped, and
                // an exception stops the remaining calls and is swallowed, so callers see no
                // failure.
                Offsets?.CorrectSettingsIfNeeded(insulation);
                JoinOpenings?.CorrectSettingsIfNeeded(insulation);
                Interference?.CorrectSettingsIfNeeded(insulation);
            }
            catch (Exception)
            {
            }
        }
    }
}
