namespace FenteTia.Global
{
    /// <summary>
    /// The action for which a configuration entry (offset, insulation, interference or join setting) is looked up;
    /// the lookups use it to decide whether a missing entry is created or what kind of entry is made.
    /// </summary>
    public enum PerformAction
    {
        /// <summary>Find the matching entry, or create one when none matches.</summary>
        FindOrCreate,
        /// <summary>Edit or update of an existing opening.</summary>
        EditUpdate,
        /// <summary>Work on a model of the BIM 360 cloud.</summary>
        BIM360,
        /// <summary>Entry made for a reinforcement (duct insulation of the reinforcement kind).</summary>
        Reinforcement,
        /// <summary>The rotation angle of the cutting element changed.</summary>
        RotationAngleChanged,
        /// <summary>Choosing the join settings of a pair.</summary>
        SelectJoinSettingsForPair
    }
}
