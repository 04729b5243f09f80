using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;

/// <summary>
/// Interface for providing host datum information for element pairs.
/// </summary>
public interface IHostDatumProvider : IValueProvider<ElementPair, IHostDatumInfo> {
    /// <summary>
    /// Clears the cached data in the provider.
    /// </summary>
    void ClearCache();

    /// <summary>
    /// Removes a specific item from the cache by its GUID.
    /// </summary>
    /// <param name="guid">The GUID of the item to remove.</param>
    void RemoveItem(string guid);
}
