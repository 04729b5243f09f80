namespace FenteTia.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>Whether the grids colour the cells of parameters the chosen schedule lacks (the schedule colouring switch).</summary>
    public static class SchedulableFieldColorController
    {
        public static bool _isChecked;
    }
}
