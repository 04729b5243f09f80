using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping
{
    /// <summary>
    /// Splits openings into the groups that are joined together.
    /// </summary>
    public interface IOpeningsGrouper : IValueProvider<List<ElementPair>, List<List<ElementPair>>>
    {
    }
}
