/*
 * Supplies a parsed HTML document for a full file path by delegating to HtmlReadUtils, behind the
 * generic value-provider interface.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Utilities.HtmlUtils;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HtmlInterferenceReader
{
    public class HtmlDocumentProvider : IValueProvider<string, HtmlDocument>
    {
        public HtmlDocument Provide(string fullFilePath)
        {
            return HtmlReadUtils.GetHtmlDocument(fullFilePath);
        }
    }
}
