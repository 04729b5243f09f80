/*
 * Holds one duct insulation thickness together with three per-shape offset, join and interference
 * settings objects, and hands out the one that matches an element category. Insulation and the
 * three settings properties assign through SetProperty, while the selection, notification and
 * display members are plain fields. CorrectSettingsIfNeeded passes the current Insulation to each
 * shape, so the thickness should be in place before calling it. Routing depends on ElementCat,
 * which stays at its default after loading until something assigns it.
 */
using System;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// One duct insulation row holding separate rectangular, round and oval settings. All three are
    /// serialized, while ElementCat is not, so it must be set again after loading.
    /// </summary>
    [XmlType("InsulationDuct")]
    public class InsulationDuctVM : BindableBase, IInsulation
    {
        private bool _showNotificationCircle;
        private bool _isSelected;
        private bool _isSelectedEdited;
        private double _insulation;
        /// <summary>
        /// Kept apart from _insulation and never updated here, so constructing with a thickness of
        /// 50 still leaves this at "0".
        /// </summary>
        private string _insulationDisplay = "0";

        /// <summary>
        /// These flags assign their fields directly instead of going through SetProperty, and none
        /// of them is written to XML.
        /// </summary>
        [XmlIgnore]
        public bool ShowNotificationCircle { get => _showNotificationCircle; set => _showNotificationCircle = value; }

        [XmlIgnore]
        public bool IsSelected { get => _isSelected; set => _isSelected = value; }

        [XmlIgnore]
        public bool IsSelectedCellEdited { get => _isSelectedEdited; set => _isSelectedEdited = value; }

        public double Insulation
        {
            get => _insulation;
            // This value is persisted, and it is the thickness passed to every shape when the
            // settings are corrected.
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
        /// Routes by ElementCat. RectangularDuct and MEPLinearMetalFraming map to the rectangular
        /// settings, OvalDuct to the oval settings, and every other value, including the default,
        /// to the round settings. The setter uses the same routing.
        /// </summary>
        [XmlIgnore]
        public OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings
        {
            // For example, with ElementCat set to OvalDuct this returns OvalDuctSettings. On a
            // freshly loaded row, ElementCat still holds its default, so the round settings come
            // back.
            get
            {
                if (ElementCat == ElementCategory.RectangularDuct ||
                    ElementCat == ElementCategory.MEPLinearMetalFraming)
                {
                    return RectDuctSettings;
                }
                else if (ElementCat == ElementCategory.OvalDuct)
                {
                    return OvalDuctSettings;
                }
                else
                {
                    return RoundDuctSettings;
                }
            }
            set
            {
                // Assigning swaps the whole settings object for that shape. If ElementCat is left
                // at its default, the value lands in RoundDuctSettings.
                if (ElementCat == ElementCategory.RectangularDuct ||
                    ElementCat == ElementCategory.MEPLinearMetalFraming)
                {
                    RectDuctSettings = value;
                }
                else if (ElementCat == ElementCategory.OvalDuct)
                {
                    OvalDuctSettings = value;
                }
                else
                {
                    RoundDuctSettings = value;
                }
            }
        }

        #region MEP Insulation preperties
        [XmlElement("RectDuctSettings")]
        public OffsetJoinInterferenceSettingsVM RectDuctSettings
        {
            get => _rectDuctSettings;
            set => this.SetProperty(ref _rectDuctSettings, value);
        }
        /// <summary>
        /// Each shape starts with its own instance, so a new row has no null settings. If the
        /// loaded XML lacks this element, the default instance stays.
        /// </summary>
        private OffsetJoinInterferenceSettingsVM _rectDuctSettings = new OffsetJoinInterferenceSettingsVM();

        [XmlElement("RoundDuctSettings")]
        public OffsetJoinInterferenceSettingsVM RoundDuctSettings
        {
            get => _roundDuctSettings;
            set => this.SetProperty(ref _roundDuctSettings, value);
        }
        private OffsetJoinInterferenceSettingsVM _roundDuctSettings = new OffsetJoinInterferenceSettingsVM();

        [XmlElement("OvalDuctSettings")]
        public OffsetJoinInterferenceSettingsVM OvalDuctSettings
        {
            get => _ovalDuctSettings;
            set => this.SetProperty(ref _ovalDuctSettings, value);
        }
        private OffsetJoinInterferenceSettingsVM _ovalDuctSettings = new OffsetJoinInterferenceSettingsVM();

        #endregion

        public InsulationDuctVM()
        {
        }

        /// <summary>
        /// Writes the field directly, so SetProperty is not involved during construction and
        /// InsulationDisplay keeps "0".
        /// </summary>
        public InsulationDuctVM(double insulation)
        {
            _insulation = insulation;
        }

        public InsulationDuctVM(double insulation, bool markForNotify)
            : this(insulation)
        {
            // The only difference from the one-argument overload is the initial notification flag.
            _showNotificationCircle = markForNotify;
        }

        /// <summary>
        /// The categories match the OffsetJoinInterferenceSettings getter.
        /// </summary>
        public OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory elementCategory)
        {
            // Works from the argument rather than ElementCat, so a caller can read any shape's
            // settings without changing the row's routing.
            if (elementCategory == ElementCategory.RectangularDuct ||
                elementCategory == ElementCategory.MEPLinearMetalFraming)
            {
                return RectDuctSettings;
            }
            else if (elementCategory == ElementCategory.OvalDuct)
            {
                return OvalDuctSettings;
            }
            else
            {
                return RoundDuctSettings;
            }
        }


        /// <summary>
        /// Corrects all three shape settings against the same thickness. An exception in one stops
        /// the ones after it in this order.
        /// </summary>
        public void CorrectSettingsIfNeeded()
        {
            // The null-conditional calls skip any shape whose settings were set to null.
            // Exceptions are swallowed, so the caller gets no sign that a shape was left
            // uncorrected.
            try
            {
                RoundDuctSettings?.CorrectSettingsIfNeeded(Insulation);
                RectDuctSettings?.CorrectSettingsIfNeeded(Insulation);
                OvalDuctSettings?.CorrectSettingsIfNeeded(Insulation);
            }
            catch (Exception)
            {
            }
        }

    }
}
