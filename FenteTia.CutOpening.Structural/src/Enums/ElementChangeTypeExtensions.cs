using System.Drawing;
using FenteTia.CutOpening.Mui;
using FenteTia.Revit.Extentions.Common.Controls.Modify3;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;

namespace FenteTia.CutOpening.Structural.Enums
{
    /// <summary>How a pair's change state is shown in the forms' trees.</summary>
    public static class ElementChangeTypeExtensions
    {
        /// <summary>The state's text ("globalCaption" and its name, else its name).</summary>
        public static string GetName(this ElementChangeType changeType) =>
            CutOpeningMui.GetString("globalCaption" + changeType, changeType.ToString());

        /// <summary>The state's text for dampers ("globalCaptionDamper" and its name, else its text for openings).</summary>
        public static string GetNameForDamper(this ElementChangeType changeType) =>
            CutOpeningMui.GetString("globalCaptionDamper" + changeType, changeType.GetName());

        /// <summary>
        /// The tree node style of the state: the legend's colour of added, deleted, moved and resized rows, black
        /// for the others; unchanged ones bold.
        /// </summary>
        public static TreeViewNodeStyle GetTreeViewNodeStyle(this ElementChangeType changeType)
        {
            ThemeResourceKey? key = changeType switch
            {
                ElementChangeType.Add or ElementChangeType.Reinserted => ThemeResourceKey.ColorBrushtedGridAddedRow,
                ElementChangeType.Delete or ElementChangeType.Deleted or ElementChangeType.DeletedLinkedWindow or ElementChangeType.DeletedLinkedFileInstance
                    or ElementChangeType.NotFound or ElementChangeType.NotConnected => ThemeResourceKey.ColorBrushtedGridDeletedRow,
                ElementChangeType.ChangePosition or ElementChangeType.ChangePositionType or ElementChangeType.ChangeHost => ThemeResourceKey.ColorBrushtedGridMovedRow,
                ElementChangeType.ChangeDimension or ElementChangeType.ChangePositionSize or ElementChangeType.ChangeDepth or ElementChangeType.ChangeForm => ThemeResourceKey.ColorBrushtedGridPairedRow,
                _ => null
            };
            return new TreeViewNodeStyle
            {
                Bold = changeType == ElementChangeType.None,
                TextColor = key.HasValue ? SharedResourcesExtensions.GetColor(key.Value) : Color.Black
            };
        }

        /// <summary>Whether a change of this state can be undone: a change of a pair that still exists (a "Change..." state or one of its cutting element).</summary>
        public static bool IsUndoAvailable(this ElementChangeType changeType)
        {
            string name = changeType.ToString();
            return name.StartsWith("Change") || name.StartsWith("CuttingElement");
        }
    }
}
