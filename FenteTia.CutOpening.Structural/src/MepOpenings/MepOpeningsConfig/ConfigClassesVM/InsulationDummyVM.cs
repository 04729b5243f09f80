/*
 * Minimal IInsulation made of plain auto-properties, with ElementCat defaulting to Table. No
 * member is marked XmlIgnore.
 */
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("InsulationDummy")]
    public class InsulationDummyVm : BindableBase, IInsulation
    {
        public bool ShowNotificationCircle { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectedCellEdited { get; set; }
        public double Insulation { get; set; }
        public string InsulationDisplay { get; set; }

        /// <summary>
        /// Returns a new settings object on each call, separate from the
        /// OffsetJoinInterferenceSettings property, so edits made through one are not seen through
        /// the other.
        /// </summary>
        public OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory elementCat)
        {
            return new OffsetJoinInterferenceSettingsVM();
        }
        public ElementCategory ElementCat { get; set; } = ElementCategory.Table;
        public OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings { get; set; } = new OffsetJoinInterferenceSettingsVM();
    }
}
