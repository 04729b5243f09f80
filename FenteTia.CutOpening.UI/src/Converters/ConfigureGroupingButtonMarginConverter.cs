/*
 * Computes a right and bottom margin from a ScrollViewer, taken from its scroll extent while the
 * matching scroll bar is visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenteTia.CutOpening.UI.Converters
{
  public class ConfigureGroupingButtonMarginConverter : MarkupExtension, IValueConverter

  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Both stay 0 unless the matching bar is visible; a non-ScrollViewer value or an exception
      // gives an all-zero margin.
      var right = 0;
      var bottom = 0;
      try
      {
        if (value != null && value != DependencyProperty.UnsetValue)
        {
          if(value is ScrollViewer scroll)
          {
            if (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
              bottom = (int) scroll.ScrollableWidth;

            if (scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
              right = (int)scroll.ScrollableWidth;
          }
        }
      }
      catch (Exception)
      {
      }
      return new Thickness(0, 0, right, bottom);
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
