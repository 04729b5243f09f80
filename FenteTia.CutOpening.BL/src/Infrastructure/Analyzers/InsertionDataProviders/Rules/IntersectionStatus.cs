/*
 * Possible outcomes of an intersection check for insertion data rules.
 */
namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

public enum IntersectionStatus
{
    Ok,
    NoIntersection,
    Partial,
    IntersectingOtherMultiHostMember,
}
