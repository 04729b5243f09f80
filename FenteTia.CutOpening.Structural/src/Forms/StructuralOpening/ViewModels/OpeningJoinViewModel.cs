/*
 * View model for WPF binding that holds a DocumentContainer and a JoinOpeningSettings object, both
 * taken from the constructor. The settings property assigns through ViewModelBase.SetProperty,
 * while DocH is a plain auto-property.
 */
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels
{
    public class OpeningJoinViewModel : ViewModelBase
    {
        public DocumentContainer DocH { get; set; }

        private JoinOpeningSettings _joinerySettings = new JoinOpeningSettings();
        public JoinOpeningSettings JoinerySettings
        {
            get { return _joinerySettings; }
            set { SetProperty(ref _joinerySettings, value); }
        }
        /// <summary>
        /// The settings are assigned through the property setter, so the default object created by
        /// the field initializer is replaced by the caller's instance.
        /// </summary>
        public OpeningJoinViewModel(DocumentContainer docH, JoinOpeningSettings joinerySettings)
        {
            DocH = docH;
            JoinerySettings = joinerySettings;
        }
    }
}
