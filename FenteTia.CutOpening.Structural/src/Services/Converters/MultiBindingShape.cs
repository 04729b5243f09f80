/*
 * Multi-value converter that reads only the first bound value as an EnumerationMember array and
 * returns a new array holding the same members in the same order. For any other first value the as
 * cast gives null, ToList then throws, and the catch returns that first value unchanged;
 * converting back is not supported.
 */
using FenteTia.Wpf.Extensions.Enums;

using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

using System.Windows.Markup;
using FenteTia.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System.Windows;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class MultiBindingShape : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var shapes = (values[0] as EnumerationMember[]).ToList();
                return shapes.ToArray();
            }
            catch { }
            return values[0];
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
