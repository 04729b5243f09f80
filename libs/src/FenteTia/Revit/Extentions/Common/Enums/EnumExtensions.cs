using System.ComponentModel;

namespace FenteTia.Revit.Extentions.Common.Enums
{
    public static class EnumHelper
    {
        /// <summary>The value's description text; its name when it has none.</summary>
        public static string GetDescription(Enum value) => value.GetDescription();
    }

    public static class EnumExtensions
    {
        /// <summary>The value's <see cref="DescriptionAttribute"/> text; its name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }
    }
}
