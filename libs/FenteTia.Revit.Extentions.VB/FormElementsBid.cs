namespace FenteTia.Revit.Extentions.VB
{
    internal class FormElementsBid
    {
        #region Declarations
        public FormElementsBid()
        {
        }
        #endregion

        #region Enums
        /// <summary>
        /// Only None has an explicit value, and each later member takes the previous value plus
        /// one, so AdjustView is 1 and ExplodeWall is 26. Inserting a member in the middle shifts
        /// every value after it.
        /// </summary>
        internal enum ExitCodes
        {
            None=  0,
            AdjustView,
            PickElement,
            Configuration,
            AnalyseAreas,
            ChooseCategory,
            Changed,
            AnalyseQuantities,
            ConfigureGrouping,
            InsertComponents,
            RoomNumbering,
            SpaceNumbering,
            SetAreaName,
            SetAreaNumber,
            BackToEnergy,
            CalculateThermalLossParameters,
            Loading,
            ReplaceWindowWithWindow ,
            ReplaceCurtWallWithWindow ,
            ReplaceDoorWithDoor,
            ModifyWindowAssembly,
            ModifyDoorAssembly,
            AddWindowToCurtainWall,
            ResizeAssemblyByWindow,
            ResizeWindowByAssembly,
            DataInit,
            ExplodeWall
        }

        /// <summary>
        /// Every value is set explicitly, so reordering the members keeps their numbers. None is 0,
        /// the default of an unassigned field of this type.
        /// </summary>
        private enum ModificationModes
        {
            None = 0,
            ChangeValues = 1,
            ChangeMaterial = 2,
            ChangeFamilyType = 3,
            ChangeEnergyGroup = 4
        }
        /// <summary>
        /// Normal is 0, so it is the default of any unassigned WorkMode field.
        /// </summary>
        public enum WorkMode
        {
            Normal = 0,
            FromAnalyseEnergy = 1,
            ModifyEnergy = 2
        }
        #endregion

    }
}
