using Autodesk.Revit.DB;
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
        object this[IBimElement element, bool instance, bool type, bool asString] { get; set; }
        object this[Element element, bool instance, bool type, bool asString] { get; set; }
    }
}
