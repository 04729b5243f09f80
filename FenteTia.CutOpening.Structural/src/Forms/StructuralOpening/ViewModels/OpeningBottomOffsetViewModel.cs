/*
 * View model for WPF binding that exposes an ExtendOpeningSettings object. The constructor puts
 * the caller's settings instance in place of the default one, and every assignment goes through
 * ViewModelBase.SetProperty.
 */
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels
{
    public class OpeningBottomOffsetViewModel : ViewModelBase
    {
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// Starts as a fresh settings object, so the property holds a value until the constructor
        /// assigns the caller's instance.
        /// </summary>
        private ExtendOpeningSettings _extendOpeningSettings = new ExtendOpeningSettings();
        public ExtendOpeningSettings ExtendOpeningSettings
        {
            get { return _extendOpeningSettings; }
            set { SetProperty(ref _extendOpeningSettings, value); }
        }
        public OpeningBottomOffsetViewModel(DocumentContainer docH, ExtendOpeningSettings extendOpeningSettings)
        {
            ExtendOpeningSettings = extendOpeningSettings;
        }
    }
}
