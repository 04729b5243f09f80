using System.ComponentModel;
using Ac.Mui;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// A description read from the translated texts: the base keeps the key; the description is looked up on each read,
    /// so it follows the current language, in the string tables of the loaded modules, with the default text when no
    /// module has the key.
    /// </summary>
    public class LocalizedAttribute : DescriptionAttribute
    {
        private readonly string _defaultValue;

        public LocalizedAttribute(string displayNameKey, string defaultValue) : base(displayNameKey)
        {
            _defaultValue = defaultValue;
        }

        public override string Description
        {
            get
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    string text = Localization.GetString(assembly, DescriptionValue, null);
                    if (text != null)
                    {
                        return text;
                    }
                }

                return _defaultValue;
            }
        }
    }
}
