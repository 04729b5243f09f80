/*
 * Turns an OpeningShape into a bool that is true only for Round. Rectangle, an enum value matching
 * no case, and a value that cannot be unboxed all give false; converting back is not supported.
 */
using FenteTia.CutOpening.Domain.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    internal class OpeningShapeToBolean : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                OpeningShape os = (OpeningShape)value;

                // A value matching neither case leaves the switch and reaches the final false.
                switch (os)
                {
                    case OpeningShape.Rectangle:
                        return false;

                    case OpeningShape.Round:
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
