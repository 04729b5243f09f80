/*
 * Passes string lookups and control text setup through to Ac.Mui.Localization, giving this
 * library's own assembly as the source for lookups.
 */
using System.Runtime.CompilerServices;

namespace FenteTia.SmartBrowser.Mui;

public static class SmartBrowserMui
{
	/// <summary>
	/// Kept as its own frame so GetExecutingAssembly names this assembly, not a caller's.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetString(string mlCode, string defaultValue = "")
        => Ac.Mui.Localization.GetString(System.Reflection.Assembly.GetExecutingAssembly(), mlCode, defaultValue, null, false, false);

	public static void SetControlsText(System.Windows.Forms.Control container)
		=> Ac.Mui.Localization.SetControlsText(container);
}
