/*
 * Wraps one value, set only in the constructor, and returns it through IArgument<T>.
 */
using FenteTia.Revit.ExcelReader.Common;

namespace FenteTia.Revit.ExcelReader.Utils;

internal class Argument<T> : IArgument<T>
{
    private T _value;
    public Argument(T value)
    {
        _value = value;
    }

    /// <summary>
    /// Explicit implementation, so Value is reachable only through an IArgument&lt;T&gt; reference.
    /// </summary>
    T IArgument<T>.Value => _value;
}
