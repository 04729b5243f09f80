namespace FenteTia.Wpf.Styles
{
    /// <summary>
    /// Keys of the theme resources (colors and brushes) shared by the windows and grids of the add-ins.
    /// </summary>
    public enum ThemeResourceKey
    {
        ReadOnly,
        InvalidValue,
        SharedParameter,
        InstanceParameter,
        NotInSchedule,
        SchedulePredefFiltersNotChecked,
        ElementGrouping,
        ShadeBaseColor,
        ShadeMediumColor,
        ShadeDarkColor,
        LightBlue2Color,
        LightGreenColor,
        LightPinkColor,
        ColorBookColor1,
        ColorBookColor2,
        ColorBrushtedGridAddedRow,
        ColorBrushtedGridDeletedRow,
        ColorBrushtedGridMovedRow,
        ColorBrushtedGridPairedRow,
        Brush_ElementsGrid_ItemColor_Insert,
    }
}
