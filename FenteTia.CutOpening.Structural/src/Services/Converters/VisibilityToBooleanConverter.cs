/*
 * Two-way converter between Visibility and bool whose first conversion in each direction ignores
 * its input. A State field on the instance tracks which of those first calls have happened, and
 * every call made to this object shares it.
 */
using FenteTia.Global;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class VisibilityToBooleanConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Steps from Enabled to Disabled after the first Convert, then to Unknown after the next
        /// ConvertBack; from Unknown on, both methods map values plainly.
        /// </summary>
        private State _togleState = State.Enabled;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Forces the default state on the first conversion.
            if (_togleState == State.Enabled)
            {
                _togleState = State.Disabled;
                return false;
            }

            return (System.Windows.Visibility)value == System.Windows.Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first ConvertBack after that first Convert returns Visible whatever the
            // value; a ConvertBack made before any Convert sees Enabled and maps the bool
            // normally.
            if (_togleState == State.Disabled)
            {
                _togleState = State.Unknown;
                return Visibility.Visible;
            }

            // True gives Visible and false gives Collapsed; a non-bool value throws, since this
            // method has no catch.
            return (((bool)value) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
