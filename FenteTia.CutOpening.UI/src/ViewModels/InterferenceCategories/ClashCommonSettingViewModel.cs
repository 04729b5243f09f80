/*
 * Exposes the clash-visible-elements flag as a bindable property with change notification.
 */
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.UI.ViewModels.InterferenceCategories;

public class ClashCommonSettingViewModel : ViewModelBaseWithUIValidation
{
    private bool _clashVisibleElementsInView;

    public ClashCommonSettingViewModel(ClashCommonSettings clashCommonSettings)
    {
        // The bool is copied once, so toggling the property does not change the passed
        // ClashCommonSettings.
        _clashVisibleElementsInView = clashCommonSettings.ClashVisibleElementsInView;
    }
    
    public bool ClashVisibleElementsInView
    {
        get { return _clashVisibleElementsInView; }
        set { SetProperty(ref _clashVisibleElementsInView, value, nameof(ClashVisibleElementsInView));}
    }
}
