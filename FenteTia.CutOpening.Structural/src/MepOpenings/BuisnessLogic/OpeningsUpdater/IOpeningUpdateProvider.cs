using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    /// <summary>
    /// Brings the opening of a pair up to date with one kind of change and reports what it did.
    /// </summary>
    public interface IOpeningUpdateProvider : IValueProvider<ElementPair, IOpeningUpdateResult>
    {
    }
}
