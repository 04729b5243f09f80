/*
 * Converts a bound ElementCategory to Visibility. It returns Visible only for Cable, and Collapsed
 * for every other category, for null and for values that are not an ElementCategory. Being its own
 * MarkupExtension (ProvideValue returns this), it can be written inline in XAML. ConvertBack
 * throws, so it serves one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class ElementCategoryToVisibilityForDepthOffset : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public ElementCategoryToVisibilityForDepthOffset()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing a null or a value of another type throws here, and the empty catch lets
                // control reach the Collapsed default.
                switch ((ElementCategory)value)
                {
                    case ElementCategory.Cable:
                        return Visibility.Visible;
                    // Each of these cases returns the same value as the fallback after the switch,
                    // so taking one out of the list would not change the result.
                    case ElementCategory.RectangularDuctSingleLineInchesCustom:
                    case ElementCategory.MomentumDamperSingleLine:
                    case ElementCategory.AccessPanel:
                    case ElementCategory.FireDamperSingleLine:
                    case ElementCategory.SingleLineCable:
                    case ElementCategory.RoundDuctSingleLine:
                    case ElementCategory.RoundDuct:
                    case ElementCategory.OtherFittingsSpecifications:
                    case ElementCategory.SpecialFittingsSpecifications:
                    case ElementCategory.Other:
                        return Visibility.Collapsed;
                }
            }
            catch
            {
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
