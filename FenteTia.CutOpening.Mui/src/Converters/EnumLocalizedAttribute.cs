using System.ComponentModel;
using System.Reflection;
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace FenteTia.CutOpening.Mui.Converters
{
    /// <summary>
    /// Display texts of enum values in the interface language: a member marked with <see cref="LocalizedAttribute"/>
    /// shows the text of its key in the CutOpening string table (its default text when the table lacks the key), a
    /// member with a <see cref="DescriptionAttribute"/> its description, and any other value its name.
    /// </summary>
    public static class EnumLocalizedAttribute
    {
        /// <summary>Display text of <paramref name="value"/>; empty for null.</summary>
        public static string GetMultilanguageString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            Type type = value.GetType();
            if (type.IsEnum)
            {
                FieldInfo field = type.GetField(Enum.GetName(type, value) ?? string.Empty, BindingFlags.Public | BindingFlags.Static);
                if (field != null)
                {
                    // A LocalizedAttribute is a DescriptionAttribute whose description is read from the string tables.
                    DescriptionAttribute description = field.GetCustomAttribute<DescriptionAttribute>(false);
                    if (description != null)
                    {
                        return description.Description;
                    }
                }
            }

            return value.ToString();
        }
    }
}
