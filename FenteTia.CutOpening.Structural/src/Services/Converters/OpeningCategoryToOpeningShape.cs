/*
 * Maps an ElementCategory to the OpeningShape of its opening: the seven duct, conduit and cable
 * tray categories give Rectangle, while NotSet, SolidObject, Pipelines, Ducts_Flex, unlisted
 * members and values that fail to unbox give Round. The Rectangle set is the same one
 * NewCOFromToEntryConverter uses, so both give the same shape for a category.
 */
using FenteTia.CutOpening.Domain.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    internal class OpeningCategoryToOpeningShape : MarkupExtension, IValueConverter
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
                    // Ducts_Round sits in this group, so a round duct still gets a rectangular
                    // opening here.
                    case ElementCategory.Ducts_Round:
                    case ElementCategory.Cable_Tray:
                    case ElementCategory.Cable_Tray_Rectangular:
                        return OpeningShape.Rectangle;

                    case ElementCategory.NotSet:
                    case ElementCategory.SolidObject:
                    case ElementCategory.Pipelines:
                    case ElementCategory.Ducts_Flex:
                        return OpeningShape.Round;

                    default:
                        return OpeningShape.Round;
                }
            }
            catch { }
            // Fallback after a failed unbox, e.g. for a null value, giving the same result as the
            // default branch.
            return OpeningShape.Round;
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
