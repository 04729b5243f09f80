using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Enumerations;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.ValueConverter;

namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes one parameter and reads or writes its value on elements. The three flags say whether to look on the
    /// element itself, on its type, and whether the value is wanted as display text.
    /// </summary>
    public interface IParamInfo : IParamInfoFilter
    {
        string Name { get; }
        string Uid { get; }

        /// <summary>The name with where the value comes from, as a column header shows it.</summary>
        string NameSource { get; }

        /// <summary>Why the parameter is a column of the elements grid.</summary>
        DisplayGroupType DisplayGroup { get; set; }

        /// <summary>Whether the grid may not change the value.</summary>
        bool IsReadOnly { get; }

        /// <summary>Turns a value as the model keeps it into the value shown.</summary>
        IValueConverter ValueConverterFromApi { get; }
        ParameterSource Source { get; }
        ParameterValueType ValueType { get; }
        StorageType ParamStorageType { get; }
        BuiltInParameter OriginalBiP { get; }
        /// <summary>What finds the model parameter on an element and reads and writes its value.</summary>
        Common.ValueProviders.Interfaces.IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; }
        object this[IBimElement element, bool instance = true, bool type = true, bool asString = false] { get; set; }
        object this[Element element, bool instance = true, bool type = true, bool asString = false] { get; set; }
    }

    /// <summary>What a parameter is known by in filters: its unique id.</summary>
    public interface IParamInfoFilter
    {
        string Uid { get; }
    }

    /// <summary>A parameter that stands for another one on some elements.</summary>
    public interface IAlternativeParamInfo : IParamInfo
    {
        /// <summary>The parameter read on <paramref name="element"/>: this one, or the one it stands for there.</summary>
        IParamInfo GetParameter(IBimElement element);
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
