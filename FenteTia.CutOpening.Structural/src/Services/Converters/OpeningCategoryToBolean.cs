/*
 * Maps an ElementCategory to a bool. The seven duct, cable tray and conduit categories plus
 * NotSet, Pipelines and Ducts_Flex give true; SolidObject, unlisted members and values that cannot
 * be unboxed to ElementCategory give false. Converting back is not supported.
 */
using FenteTia.CutOpening.Domain.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    internal class OpeningCategoryToBolean : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch ((ElementCategory)value)
                {
                    case ElementCategory.Ducts:
                    case ElementCategory.Ducts_Round:
                    case ElementCategory.Ducts_Rectangular:
                    case ElementCategory.Ducts_Oval:
                    case ElementCategory.Cable_Tray:
                    case ElementCategory.Cable_Tray_Rectangular:
                    case ElementCategory.Conduit:
                        return true;

                    // These return true as well, so of the named categories only SolidObject
                    // yields false.
                    case ElementCategory.NotSet:
                    case ElementCategory.Pipelines:
                    case ElementCategory.Ducts_Flex:
                        return true;

                    case ElementCategory.SolidObject:
                        return false;

                    default:
                        return false;
                }
            }
            catch { }

            // Reached when the unbox throws, e.g. for a null or a string value.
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
