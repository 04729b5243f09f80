namespace FenteTia.Wpf.Extensions.Enums
{
    /// <summary>
    /// One value of an enum with its display text, for lists and combo boxes bound to enum values.
    /// </summary>
    public class EnumerationMember
    {
        public string Description { get; set; }

        public object Value { get; set; }

        public override string ToString() => Description;
    }
}
