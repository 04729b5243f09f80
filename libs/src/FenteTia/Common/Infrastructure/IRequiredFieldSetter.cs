namespace FenteTia.Common.Infrastructure
{
    /// <summary>
    /// One step of a builder whose required parts are set in a fixed order: setting the <typeparamref name="TField"/>
    /// gives the next step, <typeparamref name="TNext"/>.
    /// </summary>
    public interface IRequiredFieldSetter<in TField, out TNext>
    {
        TNext Set(TField value);
    }
}
