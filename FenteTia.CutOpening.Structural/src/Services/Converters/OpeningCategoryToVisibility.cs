/*
 * Shows the bound element for the same seven duct, conduit and cable tray categories that
 * OpeningCategoryToOpeningShape maps to Rectangle, and collapses it for everything else. Its
 * result therefore tracks that converter: Visible exactly where the shape would be Rectangle.
 * Converting back is not supported.
 */
using FenteTia.CutOpening.Domain.Enums;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    internal class OpeningCategoryToVisibility : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch ((ElementCategory)value)
                {
                    case ElementCategory.Ducts:
                    case ElementCategory.Ducts_Oval:
                    case ElementCategory.Ducts_Rectangular:
                    case ElementCategory.Conduit:
                    case ElementCategory.Ducts_Round:
                    case ElementCategory.Cable_Tray:
                    case ElementCategory.Cable_Tray_Rectangular:
                        return Visibility.Visible;

                    case ElementCategory.NotSet:
                    case ElementCategory.Pipelines:
                    case ElementCategory.SolidObject:
                    case ElementCategory.Ducts_Flex:
                        // Collapsed, unlike the Hidden used by OpeningCategoryToBoleanForSize,
                        // takes the element out of layout so it leaves no gap.
                        return Visibility.Collapsed;

                    default:
                        return Visibility.Collapsed;
                }
            }
            catch { }
            // A null or non-enum value throws on the unbox and also ends collapsed.
            return Visibility.Collapsed;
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
