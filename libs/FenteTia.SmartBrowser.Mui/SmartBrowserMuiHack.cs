/*
 * Declares an empty class with no members or behaviour of its own.
 */
namespace FenteTia.SmartBrowser.Mui;

public class SmartBrowserMuiHack
{
}
