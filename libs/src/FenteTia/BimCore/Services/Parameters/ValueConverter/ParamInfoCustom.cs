using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.ValueConverter;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Wpf.Extensions.Enums;

namespace FenteTia.BimCore.Services.Parameters.ValueConverter
{
    /// <summary>Gives the value as it is.</summary>
    public class EmptyValueConverter : IValueConverter
    {
        public object Convert(object value) => value;
    }

    /// <summary>An integer 0/1 as false/true (other values pass).</summary>
    public class IntAsBoolValueConverter : IValueConverter
    {
        public object Convert(object value) => value is int i ? i != 0 : value;
    }

    /// <summary>A bool as the integer 1/0 (other values pass).</summary>
    public class BoolAsIntValueConverter : IValueConverter
    {
        public object Convert(object value) => value is bool b ? (b ? 1 : 0) : value;
    }

    /// <summary>
    /// The text of a member of an enumeration (its description or its name) as the member, and a member as its
    /// description; an unknown text gives null.
    /// </summary>
    public class StringAsEnumValueConverter : IValueConverter
    {
        private readonly Type _enumType;
        private readonly List<EnumerationMember> _members;

        public StringAsEnumValueConverter(Type enumType, List<EnumerationMember> members)
        {
            _enumType = enumType;
            _members = members ?? new List<EnumerationMember>();
        }

        public object Convert(object value)
        {
            if (value is string text)
            {
                var member = _members.FirstOrDefault(m => m.Description == text || m.Value?.ToString() == text);
                return member?.Value ?? (Enum.IsDefined(_enumType, text) ? Enum.Parse(_enumType, text) : null);
            }

            if (value != null && value.GetType() == _enumType)
            {
                return _members.FirstOrDefault(m => Equals(m.Value, value))?.Description ?? value.ToString();
            }

            return value;
        }
    }

    /// <summary>Converts lengths between the model's internal units (feet) and the document's display units.</summary>
    public class FromApiValueConverter : IValueConverter
    {
        private readonly Func<double, double> _convert;

        private FromApiValueConverter(Func<double, double> convert) => _convert = convert;

        /// <summary>Internal length to the document's length display unit.</summary>
        public static FromApiValueConverter ConstructLenghtConverter(Document doc)
        {
            ForgeTypeId unit = doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            return new FromApiValueConverter(v => UnitUtils.ConvertFromInternalUnits(v, unit));
        }

        public object Convert(object value) => value is double d ? _convert(d) : value;
    }

    /// <summary>Converts lengths from the document's display units to the model's internal units (feet).</summary>
    public class ToApiValueConverter : IValueConverter
    {
        private readonly Func<double, double> _convert;

        private ToApiValueConverter(Func<double, double> convert) => _convert = convert;

        /// <summary>The document's length display unit to internal length.</summary>
        public static ToApiValueConverter ConstructLenghtConverter(Document doc)
        {
            ForgeTypeId unit = doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            return new ToApiValueConverter(v => UnitUtils.ConvertToInternalUnits(v, unit));
        }

        public object Convert(object value) => value is double d ? _convert(d) : value;
    }

    /// <summary>
    /// Finds an element's parameter by any of its names (separated by ';'), on the element and, when asked, on its
    /// type.
    /// </summary>
    public class ParameterByMultiParameterNamesProvider : IValueProvider<Element, Parameter>
    {
        private readonly List<string> _names;
        private readonly bool _searchInType;

        public ParameterByMultiParameterNamesProvider(string names, bool searchInType = false)
        {
            _names = (names ?? string.Empty).Split(';').Select(n => n.Trim()).Where(n => n.Length > 0).ToList();
            _searchInType = searchInType;
        }

        public Parameter Provide(Element element)
        {
            Parameter found = Find(element);
            if (found == null && _searchInType && element != null)
            {
                found = Find(element.Document?.GetElement(element.GetTypeId()));
            }

            return found;
        }

        private Parameter Find(Element element) =>
            element == null ? null : _names.Select(element.LookupParameter).FirstOrDefault(p => p != null);
    }
}
