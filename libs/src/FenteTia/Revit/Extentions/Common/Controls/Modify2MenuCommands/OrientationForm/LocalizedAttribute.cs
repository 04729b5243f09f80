using System.ComponentModel;
using Ac.Mui;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// Marks an enum member (or any member) with the key of its translated caption and the text used when no string
    /// table holds that key. The base stores the key; <see cref="Description"/> is looked up on every read, so it
    /// follows the current interface language.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedAttribute : DescriptionAttribute
    {
        public LocalizedAttribute(string key, string defaultValue)
            : base(key)
        {
            DefaultValue = defaultValue;
        }

        /// <summary>Key of the caption in the string tables.</summary>
        public string Key => DescriptionValue;

        /// <summary>Caption used when no string table holds <see cref="Key"/>.</summary>
        public string DefaultValue { get; }

        public override string Description => Localization.GetString(Key, DefaultValue);
    }
}
