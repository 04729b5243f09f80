/*
 * Maps an ElementCategory bound in XAML to a Visibility. The bound control is shown only for round
 * ducts (single-line or not), cables and other fittings specifications, and is collapsed for every
 * other category or unusable value. The class derives from MarkupExtension and ProvideValue
 * returns the instance itself, so XAML can use it inline without declaring a resource. It works
 * one way only, since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    class CategoryToVisibilityHideDimAndMin : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public CategoryToVisibilityHideDimAndMin()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null or non-ElementCategory value makes this cast throw, and the empty catch
                // turns that into the Collapsed result at the end.
                switch ((ElementCategory)value)
                {
                    case ElementCategory.RectangularDuctSingleLine:
                    case ElementCategory.RectangularDuctSingleLineInchesCustom:
                    case ElementCategory.MomentumDamperSingleLine:
                    case ElementCategory.AccessPanel:
                    case ElementCategory.FireDamperSingleLine:
                    case ElementCategory.SingleLineCable:
                    case ElementCategory.Other:
                        return Visibility.Collapsed;
                    case ElementCategory.RoundDuctSingleLine:
                    case ElementCategory.RoundDuct:
                    case ElementCategory.OtherFittingsSpecifications:
                    case ElementCategory.Cable:
                        return Visibility.Visible;
                }
            }
            catch
            {
            }
            // Also reached for categories the switch does not list, such as
            // SpecialFittingsSpecifications.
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
