/*
 * Picks a row header background from the element shown in a DataGridRow; the bound value must be
 * the row itself, whose DataContext is a BimElementDisplayModel. Hosts, cutters and inserts each
 * have a brush. Cutters and inserts get a lighter brush when their E member is null. The brushes
 * are built once per converter instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.Common.Model;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;

namespace FenteTia.CutOpening.UI.Converters
{
  public class RowHeaderBackgroundByItemTypeConverter : MarkupExtension, IValueConverter
  {
    private SolidColorBrush _hostElement = new SolidColorBrush(Colors.CadetBlue);
    private SolidColorBrush _cuttingElement = new SolidColorBrush(Colors.Coral);
    private SolidColorBrush _cuttingElementMissing = new SolidColorBrush(Colors.LightCoral);
    private SolidColorBrush _insertElement = new SolidColorBrush(Colors.YellowGreen);
    private SolidColorBrush _insertElementMissing = new SolidColorBrush(Colors.LightYellow);

    public RowHeaderBackgroundByItemTypeConverter()
    {

    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (value != null && value != DependencyProperty.UnsetValue)
        {
          if (value is DataGridRow dgr)
          {
            // A DataContext of any other type gives a null element and the default brush.
            var element = (dgr.DataContext as BimElementDisplayModel)?.Value;
            if (element!= null && element != null)
            {
              // The checks run in this order, so an element that is both a host and a cutter gets
              // the host brush.
              if (element is IHostBase)
                return _hostElement;
              if (element is ICutter)
              {
                return element.E != null ? _cuttingElement : _cuttingElementMissing;
              }
              if (element is IInsert)
              {
                return element.E != null ? _insertElement : _insertElementMissing;
              }
            }
          }
        }
      }
      catch (Exception )
      {
      }
      // Default for unknown element kinds, values that are not rows, and exceptions, so such rows
      // look like present inserts.
      return _insertElement;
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
