using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes one parameter and reads or writes its value on elements. The three flags say whether to look on the
    /// element itself, on its type, and whether the value is wanted as display text.
    /// </summary>
    public interface IParamInfo
    {
        string Name { get; }
        string Uid { get; }
        ParameterSource Source { get; }
        ParameterValueType ValueType { get; }
        StorageType ParamStorageType { get; }
        BuiltInParameter OriginalBiP { get; }
        /// <summary>What finds the model parameter on an element and reads and writes its value.</summary>
        Common.ValueProviders.Interfaces.IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; }
        object this[IBimElement element, bool instance = true, bool type = true, bool asString = false] { get; set; }
        object this[Element element, bool instance = true, bool type = true, bool asString = false] { get; set; }
    }

    /// <summary>A parameter of the program's own, computed from the element or kept in a model parameter.</summary>
    public interface IParamInfoCustom : IParamInfo
    {
        /// <summary>The model's own parameter of the same name, read where the element has it.</summary>
        void SetActualParamInfo(IParamInfo paramInfo);
    }

    /// <summary>A parameter whose values are the members of an enumeration.</summary>
    public interface IEnumParamInfo : IParamInfo
    {
        Type EnumType { get; }
    }
}
