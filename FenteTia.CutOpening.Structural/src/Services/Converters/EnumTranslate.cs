/*
 * Turns a bound value into display text through TranslationUtilities.GetMultilanguageString and,
 * as its own MarkupExtension, can be used inline in XAML.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using FenteTia.Revit.Extentions.Utilities;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class EnumTranslate : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return TranslationUtilities.GetMultilanguageString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue tells WPF that nothing was converted back, so the binding does not write
            // to its source.
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
