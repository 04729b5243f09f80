using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;

namespace FenteTia.BimCore.ExtensionMethods
{
    public static class ParamInfoExtensions
    {
        /// <summary>
        /// True when the parameter's unique id is <paramref name="uid"/>, or the parameter is a program's own one that
        /// stands for the model parameter of that id.
        /// </summary>
        public static bool SameOrAlternativeUid(this IParamInfo parameter, string uid) =>
            parameter != null && (parameter.Uid == uid || parameter is ParamInfoCustom { ActualParamInfo: not null } custom && custom.ActualParamInfo.Uid == uid);

        /// <summary>True when the parameter can be read on the element: a program's own one only on the elements it accepts.</summary>
        public static bool IsValidForElement(this IParamInfo parameter, IBimElement element) =>
            parameter is not ParamInfoCustom custom || custom.IsParamValidForElement == null || custom.IsParamValidForElement(element);

        /// <summary>One parameter for each name and kind of value: parameters of the categories that are the same column.</summary>
        public static List<IParamInfo> GroupParamsByNameAndValueType(this IEnumerable<IParamInfo> parameters) =>
            parameters.GroupBy(p => (p.Name, p.ValueType)).Select(g => g.First()).ToList();

        /// <summary>The value converted; as text when <paramref name="asText"/>.</summary>
        public static object Convert(this Common.ValueConverter.IValueConverter converter, object value, bool asText)
        {
            object converted = converter.Convert(value);
            return asText ? converted?.ToString() : converted;
        }

        public static ParamInfoDto ToDto(this IParamInfo parameter) => new ParamInfoDto
        {
            Uid = parameter.Uid,
            Name = parameter.Name,
            Source = parameter.Source,
            ParamStorageType = parameter.ParamStorageType
        };

        /// <summary>
        /// One parameter per name, except that parameters of one name with different built-in ids are all kept (they
        /// are different parameters).
        /// </summary>
        public static List<IParamInfo> GroupParamsByDifferentBuiltInId(this IEnumerable<IParamInfo> parameters) =>
            parameters.GroupBy(p => (p.Name, p.OriginalBiP)).Select(g => g.First()).ToList();

        /// <summary>
        /// The parameters, each model parameter whose built-in id a program's own alternative stands for replaced by that
        /// alternative (which is then bound to it); the alternatives whose parameter is not among them are not added.
        /// </summary>
        public static List<IParamInfo> CombineByOriginalBuiltInParameterId(this List<IParamInfo> parameters, List<IParamInfoCustom> alternatives)
        {
            var result = new List<IParamInfo>();
            foreach (IParamInfo parameter in parameters)
            {
                IParamInfoCustom alternative = parameter.OriginalBiP == BuiltInParameter.INVALID
                    ? null
                    : alternatives?.FirstOrDefault(a => a.OriginalBiP == parameter.OriginalBiP);
                if (alternative == null)
                {
                    result.Add(parameter);
                    continue;
                }

                alternative.SetActualParamInfo(parameter);
                result.Add(alternative);
            }

            return result;
        }
    }
}
