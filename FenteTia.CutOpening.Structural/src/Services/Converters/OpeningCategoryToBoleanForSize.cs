/*
 * Maps an ElementCategory to a Visibility that shows the bound element only for Ducts_Oval,
 * Ducts_Rectangular, Ducts_Round, Conduit and Cable_Tray_Rectangular. Every other case, including
 * plain Ducts and Cable_Tray, which OpeningCategoryToOpeningShape does treat as rectangular, and
 * any value that fails to unbox, gives Hidden. Converting back is not supported.
 */
using FenteTia.CutOpening.Domain.Enums;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    internal class OpeningCategoryToBoleanForSize : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch ((ElementCategory)value)
                {
                    case ElementCategory.Ducts_Oval:
                    case ElementCategory.Ducts_Rectangular:
                    case ElementCategory.Conduit:
                    case ElementCategory.Ducts_Round:         
                    case ElementCategory.Cable_Tray_Rectangular:
                        return Visibility.Visible;

                    case ElementCategory.NotSet:
                    case ElementCategory.Ducts:
                    case ElementCategory.Pipelines:
                    case ElementCategory.Cable_Tray:
                    case ElementCategory.SolidObject:
                    case ElementCategory.Ducts_Flex:
                        // Hidden rather than Collapsed keeps the element's layout space, so
                        // neighbouring controls do not shift when the category changes.
                        return Visibility.Hidden;

                    default:
                        return Visibility.Hidden;
                }
            }
            catch { }

            // Reached only when the unbox throws, e.g. for null; it matches the default branch, so
            // a failure and an unknown category look the same.
            return Visibility.Hidden;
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
