/*
 * Combines a category, a double and a Revit document from three bindings into one
 * DoubleOpeningShapeDocument, deriving the opening shape from the category. Cable trays, conduits
 * and the listed duct categories become Rectangle, the same seven that
 * OpeningCategoryToOpeningShape maps to Rectangle; every other category stays Round. Bad input
 * yields a result of zero, Round and a null document instead of an exception.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class NewCOFromToEntryConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // All three values must be present and resolved, and the third must be a Document;
                // only the third is type-checked here, so the first two depend on the casts below.
                if (values.Length == 3 && values[0] != null && values[0] != DependencyProperty.UnsetValue &&
                    values[1] != null && values[1] != DependencyProperty.UnsetValue &&
                     values[2] != null && values[2] != DependencyProperty.UnsetValue && values[2] is Document)
                {
                    // Round is the default, so Pipelines, Ducts_Flex, SolidObject, NotSet and
                    // unlisted members keep it, while Ducts_Round still switches to Rectangle.
                    var sh = OpeningShape.Round;
                    switch ((ElementCategory)values[0])
                    {
                        case ElementCategory.Cable_Tray:
                        case ElementCategory.Ducts:
                        case ElementCategory.Ducts_Round:
                        case ElementCategory.Ducts_Rectangular:
                        case ElementCategory.Ducts_Oval:
                        case ElementCategory.Cable_Tray_Rectangular:
                        case ElementCategory.Conduit:
                            sh = OpeningShape.Rectangle;
                            break;
                    }

                    // The unbox to double throws when the second value is, say, a boxed int, and
                    // the catch then returns the fallback below.
                    return new DoubleOpeningShapeDocument((double)values[1], sh, values[2] as Document);
                }
            }
            catch { }
            return new DoubleOpeningShapeDocument(0, OpeningShape.Round, null);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
