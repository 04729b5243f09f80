using FenteTia.Wpf.Styles;
using Color = System.Drawing.Color;

namespace FenteTia.Wpf.Controls
{
    /// <summary>
    /// Colors of the shared theme resources for WinForms controls (grid cells, tree nodes, legends): each key maps
    /// to the color of the light theme.
    /// </summary>
    public static class SharedResourcesExtensions
    {
        private static readonly Dictionary<ThemeResourceKey, Color> ThemeColors = new Dictionary<ThemeResourceKey, Color>
        {
            [ThemeResourceKey.ReadOnly] = Color.FromArgb(240, 240, 240),
            [ThemeResourceKey.InvalidValue] = Color.FromArgb(255, 199, 206),
            [ThemeResourceKey.SharedParameter] = Color.FromArgb(221, 235, 247),
            [ThemeResourceKey.InstanceParameter] = Color.FromArgb(255, 255, 255),
            [ThemeResourceKey.NotInSchedule] = Color.FromArgb(217, 217, 217),
            [ThemeResourceKey.SchedulePredefFiltersNotChecked] = Color.FromArgb(255, 242, 204),
            [ThemeResourceKey.ElementGrouping] = Color.FromArgb(226, 239, 218),
            [ThemeResourceKey.ShadeBaseColor] = Color.FromArgb(242, 242, 242),
            [ThemeResourceKey.ShadeMediumColor] = Color.FromArgb(217, 217, 217),
            [ThemeResourceKey.ShadeDarkColor] = Color.FromArgb(191, 191, 191),
            [ThemeResourceKey.LightBlue2Color] = Color.FromArgb(189, 215, 238),
            [ThemeResourceKey.LightGreenColor] = Color.FromArgb(198, 239, 206),
            [ThemeResourceKey.LightPinkColor] = Color.FromArgb(255, 199, 206),
            [ThemeResourceKey.ColorBookColor1] = Color.FromArgb(255, 230, 153),
            [ThemeResourceKey.ColorBookColor2] = Color.FromArgb(180, 198, 231),
            [ThemeResourceKey.ColorBrushtedGridAddedRow] = Color.FromArgb(198, 239, 206),
            [ThemeResourceKey.ColorBrushtedGridDeletedRow] = Color.FromArgb(255, 199, 206),
            [ThemeResourceKey.ColorBrushtedGridMovedRow] = Color.FromArgb(255, 235, 156),
            [ThemeResourceKey.ColorBrushtedGridPairedRow] = Color.FromArgb(189, 215, 238),
            [ThemeResourceKey.Brush_ElementsGrid_ItemColor_Insert] = Color.FromArgb(198, 239, 206),
        };

        private static readonly Dictionary<GroupingBackgroundResourceKey, Color> GroupingColors = new Dictionary<GroupingBackgroundResourceKey, Color>
        {
            [GroupingBackgroundResourceKey.Black] = Color.FromArgb(64, 64, 64),
            [GroupingBackgroundResourceKey.Red] = Color.FromArgb(255, 199, 206),
            [GroupingBackgroundResourceKey.Green] = Color.FromArgb(198, 239, 206),
            [GroupingBackgroundResourceKey.Orange] = Color.FromArgb(255, 213, 153),
            [GroupingBackgroundResourceKey.Blue] = Color.FromArgb(189, 215, 238),
        };

        /// <summary>Color of the theme resource <paramref name="key"/>; <see cref="Color.Empty"/> for a key without a color.</summary>
        public static Color GetColor(ThemeResourceKey key)
        {
            return ThemeColors.TryGetValue(key, out Color color) ? color : Color.Empty;
        }

        /// <summary>Background color of the group marked <paramref name="key"/>; <see cref="Color.Empty"/> for a key without a color.</summary>
        public static Color GetColor(GroupingBackgroundResourceKey key)
        {
            return GroupingColors.TryGetValue(key, out Color color) ? color : Color.Empty;
        }
    }
}
