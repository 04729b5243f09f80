/*
 * Chooses a navigation tree node's foreground from its analysis category. The All node gets black,
 * and so does any value that is not a NodeViewModel, or any conversion that throws. Every other
 * category gets its brush from GetColorBrush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using FenteTia.CutOpening.UI.ViewModels.NavigationTree;
using FenteTia.Wpf.Styles.Utilities;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.UI.Converters
{
  public class NavigationTreeNodeForegroundConverter : MarkupExtension, IValueConverter
  {
    /// <summary>
    /// Built once per converter instance and returned for every default case.
    /// </summary>
    private SolidColorBrush _default = ColorUtils.SolidColorBrushFromColor(Colors.Black);

    public NavigationTreeNodeForegroundConverter()
    {

    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (value != null && value != DependencyProperty.UnsetValue)
        {
          if (value is NodeViewModel node)
          {
            if (node.Category == AnalysisCategory.All)
              return _default;
            return node.Category.GetColorBrush();
          }
        }
      }
      catch (Exception)
      {
      }
      return _default;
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
