namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>A parameter's name and a value of it, as stored in a file.</summary>
    public class ParamInfoValueDto
    {
        public string Name { get; set; }
        public object Value { get; set; }

        /// <summary>The parameter's name and its value on the element; null when the element has no value of it.</summary>
        public static ParamInfoValueDto Create(IParamInfo parameter, BimElement.IBimElement element)
        {
            object value = parameter[element, true, true, false];
            return value == null ? null : new ParamInfoValueDto { Name = parameter.Name, Value = value };
        }
    }

    /// <summary>
    /// A parameter chosen by the user as stored in settings: its unique id and, where a program's own parameter may
    /// stand for it, that one's id.
    /// </summary>
    public class ParamInfoUidDto
    {
        public string Uid { get; set; }
        public string AlternativeUid { get; set; }

        public static ParamInfoUidDto Create(string uid) => new ParamInfoUidDto { Uid = uid };

        public static ParamInfoUidDto Create(string uid, string alternativeUid) => new ParamInfoUidDto { Uid = uid, AlternativeUid = alternativeUid };

        /// <summary>The ids of the parameter, and of the model parameter it stands for, if any.</summary>
        public static ParamInfoUidDto Create(IParamInfo parameter) =>
            Create(parameter.Uid, (parameter as ParamInfoCustom)?.ActualParamInfo?.Uid);

        /// <summary>Whether <paramref name="parameter"/> is the parameter stored here, by either id.</summary>
        public bool Contains(IParamInfo parameter) =>
            ExtensionMethods.ParamInfoExtensions.SameOrAlternativeUid(parameter, Uid)
            || AlternativeUid != null && ExtensionMethods.ParamInfoExtensions.SameOrAlternativeUid(parameter, AlternativeUid);
    }
}
