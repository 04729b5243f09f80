using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Reading and writing element parameters, looking on the element first and then on its type.</summary>
    public static class ParameterUtilsAc
    {
        /// <summary>The parameter's value as a number; 0 when the element or the parameter is missing.</summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter parameter) =>
            element?.get_Parameter(parameter)?.AsDouble() ?? 0;

        /// <summary>The parameter's value as a number; 0 for no parameter.</summary>
        public static double GetParameterValueAsDoubleNotNullable(this Parameter parameter) => parameter?.AsDouble() ?? 0;

        /// <summary>The value of the element's (or its type's) parameter of that name as a number; 0 when it has none.</summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, string name) =>
            GetParameterValueAsDoubleNotNullable(GetMultiLanguageParameter(element, name));

        /// <summary>As <see cref="GetParameterValueAsDoubleNotNullable(Element, string)"/>, by the name in any language.</summary>
        public static double GetMultiLanguageParameterValueAsDoubleNotNullable(this Element element, string name) =>
            GetParameterValueAsDoubleNotNullable(GetMultiLanguageParameter(element, name));

        public static Parameter GetParameter(this Element element, BuiltInParameter parameter) => element?.get_Parameter(parameter);

        public static Parameter GetParameter(this Element element, string name) => element?.LookupParameter(name);

        /// <summary>
        /// The parameter of that name on the element, or else on its type. The name may list the parameter's names in
        /// several languages, separated by ';': the first that the element or its type has answers.
        /// </summary>
        public static Parameter GetMultiLanguageParameter(this Element element, string name)
        {
            if (element == null || name == null)
            {
                return null;
            }

            Element type = ElementInfoUtils.GetObjectTypeAsElement(element);
            return name.Split(';').Select(n => n.Trim()).Where(n => n.Length > 0)
                .Select(n => element.LookupParameter(n) ?? type?.LookupParameter(n)).FirstOrDefault(p => p != null);
        }

        /// <summary>As <see cref="GetMultiLanguageParameter"/>, for shared parameters only.</summary>
        public static Parameter GetMultiLanguageSharedParameter(Element element, string name)
        {
            Parameter parameter = GetMultiLanguageParameter(element, name);
            return parameter != null && parameter.IsShared ? parameter : null;
        }

        /// <summary>The value in its storage type (double, int, string or ElementId); null when there is no parameter.</summary>
        public static object GetParameterValue(this Element element, BuiltInParameter parameter) => GetParameterValue(GetParameter(element, parameter));

        public static object GetParameterValue(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }

            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.ElementId:
                    return parameter.AsElementId();
                default:
                    return null;
            }
        }

        public static string GetParameterValueString(this Element element, BuiltInParameter parameter) => GetParameterValueString(GetParameter(element, parameter), false);

        /// <summary>The value as text: the display text with <paramref name="asValueString"/>, else the stored text or number.</summary>
        public static string GetParameterValueString(Parameter parameter, bool asValueString)
        {
            if (parameter == null)
            {
                return null;
            }

            return asValueString || parameter.StorageType != StorageType.String ? parameter.AsValueString() : parameter.AsString();
        }

        /// <summary>
        /// Sets the value, converted to the parameter's storage type (a number, text, id or yes/no); false when there is no
        /// parameter, it is read-only or the value does not fit.
        /// </summary>
        public static bool SetParameterValue(this Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly || value == null)
            {
                return false;
            }

            var culture = System.Globalization.CultureInfo.InvariantCulture;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return value is IConvertible && !(value is string s && !double.TryParse(s, System.Globalization.NumberStyles.Float, culture, out _))
                           && parameter.Set(Convert.ToDouble(value, culture));
                case StorageType.Integer:
                    if (value is bool b)
                    {
                        return parameter.Set(b ? 1 : 0);
                    }

                    return value is IConvertible && !(value is string t && !int.TryParse(t, out _)) && parameter.Set(Convert.ToInt32(value, culture));
                case StorageType.String:
                    return parameter.Set(Convert.ToString(value, culture));
                case StorageType.ElementId:
                    return value is ElementId id && parameter.Set(id);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets a value as the user typed it: a length in the document's display units for length parameters,
        /// otherwise as <see cref="SetParameterValue(Parameter, object)"/> takes it.
        /// </summary>
        public static bool SetParameterValueNonApi(Document document, Parameter parameter, object value)
        {
            if (parameter != null && parameter.StorageType == StorageType.Double && value is string text && SpecTypeId.Length.Equals(parameter.Definition.GetDataType()))
            {
                bool parsed = false;
                double feet = Revit.UnitUtilities.MyUnit.ConvertLengthToApiFromVisibleStringValue(text, document, ref parsed);
                return parsed && SetParameterValue(parameter, feet);
            }

            return SetParameterValue(parameter, value);
        }

        public static bool SetParameterValue(this Element element, string name, object value) => SetParameterValue(GetMultiLanguageParameter(element, name), value);

        public static bool SetParameterValue(this Element element, BuiltInParameter parameter, object value) => SetParameterValue(GetParameter(element, parameter), value);

        /// <summary>The element's parameters shown in the group whose names start with <paramref name="prefix"/>.</summary>
        public static List<Parameter> GetParametersInGroupWhichStartWith(Element element, ForgeTypeId group, string prefix) =>
            element?.Parameters.Where(p => p.Definition.GetGroupTypeId() == group && p.Definition.Name.StartsWith(prefix ?? string.Empty)).ToList()
            ?? new List<Parameter>();

        /// <summary>
        /// Copies the values of <paramref name="source"/>'s parameters of the group whose names start with
        /// <paramref name="prefix"/> to the parameters of the same name on <paramref name="target"/> (or its type). With
        /// <paramref name="onlyToEmpty"/> only target parameters without a value are written.
        /// </summary>
        public static void CopyParameterValues(Element source, Element target, ForgeTypeId group, string prefix, bool onlyToEmpty = false)
        {
            foreach (Parameter from in GetParametersInGroupWhichStartWith(source, group, prefix))
            {
                Parameter to = GetMultiLanguageParameter(target, from.Definition.Name);
                if (to == null || to.IsReadOnly || onlyToEmpty && to.HasValue && !string.IsNullOrEmpty(to.AsValueString()))
                {
                    continue;
                }

                object value = GetParameterValue(from);
                if (value != null)
                {
                    SetParameterValue(to, to.StorageType == from.StorageType ? value : GetParameterValueString(from, true));
                }
            }
        }
    }
}
