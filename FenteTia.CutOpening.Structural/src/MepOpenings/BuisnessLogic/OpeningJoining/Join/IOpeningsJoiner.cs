using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join
{
    /// <summary>
    /// Replaces a group of openings by one joined opening and returns its pair.
    /// </summary>
    public interface IOpeningsJoiner : IValueProvider<List<ElementPair>, ElementPair>
    {
    }
}
