using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.Revit.Extentions.Forms
{
    public static class FamilySymbolSelectionUtils
    {
        /// <summary>
        /// Lists the active document's family types of the controller's categories in a dialog and gives the one the user
        /// picks; null when the user cancels or the document has none.
        /// </summary>
        public static FamilySymbol PromptUserToSelectFamilySymbolOpening(UIApplication uiApp, string caption, CategoryBrowserController controller)
        {
            Document doc = uiApp?.ActiveUIDocument?.Document;
            if (doc == null)
            {
                return null;
            }

            List<FamilySymbol> symbols = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Category != null && controller.Categories.Any(c => s.Category.Id.IntegerValue == (int)c))
                .OrderBy(s => s.FamilyName).ThenBy(s => s.Name).ToList();
            if (symbols.Count == 0)
            {
                return null;
            }

            using (var form = new Form { Text = caption, Width = 400, Height = 300, StartPosition = FormStartPosition.CenterScreen })
            {
                var list = new ListBox { Dock = DockStyle.Fill, Name = "listFamilySymbols" };
                list.Items.AddRange(symbols.Select(s => $"{s.FamilyName} : {s.Name}").ToArray<object>());
                list.SelectedIndex = 0;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK && list.SelectedIndex >= 0 ? symbols[list.SelectedIndex] : null;
            }
        }
    }
}
