using FenteTia.CutOpening.Structural.Enums;

namespace FenteTia.CutOpening.Structural.MepOpenings.Collections.OpeningInsertionStatusProvider
{
    /// <summary>
    /// Former name of the exclusion categories of a pair, now <see cref="ExcludeCategory"/>: the values the opening
    /// updaters compare ElementPair.ExcludeCategory with.
    /// </summary>
    public static class ExcludePairCategory
    {
        /// <summary>The pair is not excluded.</summary>
        public const ExcludeCategory Valid = ExcludeCategory.None;
    }
}
