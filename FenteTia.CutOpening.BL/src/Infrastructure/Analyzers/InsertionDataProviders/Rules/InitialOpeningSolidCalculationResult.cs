/*
 * Holds the host solid, the opening solid and the possibly replaced host element that an initial
 * opening-solid calculation produces together.
 */
using FenteTia.BimCore.Models.BimElement;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

public class InitialOpeningSolidCalculationResult
{
    public Solid HostSolid { get; set; }
    public Solid OpeningSolid { get; set; }
    public IBimElement UpdatedHost { get; set; }
}
