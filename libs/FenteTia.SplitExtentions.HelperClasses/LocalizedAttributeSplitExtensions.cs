/*
 * Supplies a DescriptionAttribute whose Description is built on each read from
 * Localization.GetString, using the key given to the base constructor and a default value, with a
 * prefix and postfix added around it.
 */
using System.ComponentModel;

using Ac.Mui;


namespace FenteTia.SplitExtentions.HelperClasses
{
  public class LocalizedAttributeSplitExtensions : DescriptionAttribute
  {
    public LocalizedAttributeSplitExtensions( string displayNameKey, string defaultValue, string prefix, string postfix)
      : base(displayNameKey)
    {
      _defaultValue = defaultValue;
      _prefix = prefix;
      _postfix = postfix;
    }

    /// <summary>
    /// Empty prefix and postfix leave the looked-up text unchanged.
    /// </summary>
    public LocalizedAttributeSplitExtensions( string displayNameKey, string defaultValue)
      : this( displayNameKey, defaultValue, "", "")
    {}

    private string _defaultValue;
    private string _postfix;
    private string _prefix;
    /// <summary>
    /// DescriptionValue holds displayNameKey from the base constructor; with prefix "(" and postfix
    /// ")" the result is "(" plus the looked-up text plus ")".
    /// </summary>
    public override string Description => _prefix + Localization.GetString(DescriptionValue, _defaultValue) + _postfix;

  }
}
