/*
 * Builds a column header text from a ParamInfoViewModel: the parameter's Name when its source is
 * Global, and its NameSource for every other source. Null, unset values, other types and
 * exceptions all give an empty string. The converter is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using FenteTia.BimCore.Enums;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace FenteTia.CutOpening.UI.Converters
{
  public class ColumnHeaderTextConverter : MarkupExtension, IValueConverter
  {
    public ColumnHeaderTextConverter()
    {

    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // UnsetValue arrives while the binding has no resolved value.
        if (value != null && value != DependencyProperty.UnsetValue)
        {
          if (value is ParamInfoViewModel paramInfoVm)
          {
            return paramInfoVm.Pi.Source == ParameterSource.Global ? paramInfoVm.Pi.Name : paramInfoVm.Pi.NameSource;
          }
        }
      }
      catch (Exception)
      {
      }
      return "";
    }

    public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException("Not implemented");
    }
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}
