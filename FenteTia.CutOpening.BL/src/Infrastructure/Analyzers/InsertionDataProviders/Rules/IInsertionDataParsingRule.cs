using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

/// <summary>
/// Defines interface for providing insertion data parsing logic.
/// </summary>
public interface IInsertionDataParsingRule
{
    /// <summary>
    /// Unique identifier for the class.
    /// </summary>
    string Uid { get; set; }
    
    /// <summary>
    /// Constructs the insertion parsing result.
    /// </summary>
    /// <param name="item">Examined pair.</param>
    /// <returns><inheritdoc cref="InsertionParsingResult"/></returns>
    InsertionParsingResult Construct(IInterferenceResult item);

    /// <summary>
    /// Checks whether this rule can handle the examined pair. Returns true if processing is
    /// possible and false otherwise.
    /// </summary>
    bool Predicate(IInterferenceResult item);
}
