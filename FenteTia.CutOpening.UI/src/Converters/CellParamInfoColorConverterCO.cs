/*
 * Colours a grid cell by delegating to the shared CellParamInfoColorConverter, with one exception.
 * In the column whose parameter matches GroupMemberDescriptionParamFactory.Uid, directly or by
 * alternative uid, a dependent IInterferenceComponent takes the colour of its top-most master's
 * analysis category. ProvideValue returns the instance, so it can be used inline in XAML as a
 * one-way multi-binding converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.Converters;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using System.Windows.Markup;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;

namespace FenteTia.CutOpening.UI.Converters
{
  public class CellParamInfoColorConverterCO : MarkupExtension, IMultiValueConverter
  {
    /// <summary>
    /// Fallback for every case this class does not handle itself.
    /// </summary>
    readonly CellParamInfoColorConverter _defaultCellColorManager = new CellParamInfoColorConverter();
    public CellParamInfoColorConverterCO()
    {
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // If the values hold no parameter view model or no bim element, the insert item brush is
        // returned instead of the fallback.
        var paramInfoVm = values.TryToGetParamInfoViewModel();
        if (paramInfoVm == null)
          return SharedResources.GetResource(ThemeResourceKey.Brush_ElementsGrid_ItemColor_Insert);

        var item = values.TryToGetIBimElement();
        if (item == null)
          return SharedResources.GetResource(ThemeResourceKey.Brush_ElementsGrid_ItemColor_Insert);

        if (paramInfoVm.Pi.SameOrAlternativeUid(GroupMemberDescriptionParamFactory.Uid))
        {
          if (item is IInterferenceComponent dependentElement)
          {
            var master = dependentElement.GetTopMostMaster();
            // A missing master falls back to the default converter.
            return master?.AnalysisResult.Category.GetColorBrush(item) ?? _defaultCellColorManager.Convert(values, targetType, parameter, culture);
          }
        }
      }
      catch
      {
        // ignored
      }

      // Also reached after any exception, and for elements that are not interference components.
      return _defaultCellColorManager.Convert(values, targetType, parameter, culture);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException("Not implemented");
    }
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}
