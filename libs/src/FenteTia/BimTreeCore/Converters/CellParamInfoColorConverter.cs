using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;

namespace FenteTia.BimTreeCore.Converters
{
    /// <summary>
    /// The background of a cell of the elements grid, from its row's element and its column's parameter: grey where the
    /// element has no such parameter, shaded where the value is read-only, white where it can be changed.
    /// </summary>
    public class CellParamInfoColorConverter : IMultiValueConverter
    {
        private static readonly (ThemeResourceKey Key, string MlCode, string Text)[] States =
        {
            (ThemeResourceKey.InstanceParameter, "globalCaptionEditable", "Editable"),
            (ThemeResourceKey.ReadOnly, "globalCaptionReadOnly", "Read-only"),
            (ThemeResourceKey.NotInSchedule, "globalCaptionNotAvailable", "Not available for the element")
        };

        /// <summary>The legend of the cell colors.</summary>
        public static List<ColorLegendItem> GetParametersColors() =>
            States.Select(s => new ColorLegendItem(Ac.Mui.Localization.GetString(s.MlCode, s.Text), (Brush)SharedResources.GetResource(s.Key))).ToList();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ParamInfoViewModel column = values.TryToGetParamInfoViewModel();
            IBimElement element = values.TryToGetIBimElement();
            if (column?.Pi == null || element == null)
            {
                return Brushes.Transparent;
            }

            ThemeResourceKey key = !column.Pi.IsValidForElement(element) ? ThemeResourceKey.NotInSchedule
                : column.Pi.IsReadOnly ? ThemeResourceKey.ReadOnly : ThemeResourceKey.InstanceParameter;
            return SharedResources.GetResource(key);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>Finding a cell's column parameter and row element among a converter's values.</summary>
    public static class ConverterValuesExtensions
    {
        public static ParamInfoViewModel TryToGetParamInfoViewModel(this object[] values) => values?.OfType<ParamInfoViewModel>().FirstOrDefault();

        public static IBimElement TryToGetIBimElement(this object[] values) =>
            values?.OfType<IBimElement>().FirstOrDefault() ?? values?.OfType<BimElementDisplayModel>().FirstOrDefault()?.Value;
    }
}
