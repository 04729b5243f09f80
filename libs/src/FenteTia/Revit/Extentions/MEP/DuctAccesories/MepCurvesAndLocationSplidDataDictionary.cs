using Autodesk.Revit.DB;
using FenteTia.MepUtils;

namespace FenteTia.Revit.Extentions.MEP.DuctAccesories
{
    /// <summary>An MEP curve with the location line it had when read.</summary>
    public class MepCurveAndLocation
    {
        public MepCurveAndLocation(MEPCurve mepCurve, Line location)
        {
            MepCurve = mepCurve;
            Location = location;
        }

        public MEPCurve MepCurve { get; }

        public Line Location { get; }
    }

    /// <summary>
    /// The parts of MEP curves being split by inserted accessories, by the unique id of the curve they came from:
    /// a point on the original curve is found on the part that now holds it.
    /// </summary>
    public class MepCurvesAndLocationSplidDataDictionary
    {
        public MepCurvesAndLocationSplidDataDictionary(List<MepCurveAndLocation> mepCurves)
        {
            foreach (MepCurveAndLocation curve in mepCurves.Where(c => c?.MepCurve != null))
            {
                if (!SplitedMepCurvesInfo.TryGetValue(curve.MepCurve.UniqueId, out List<MepCurveAndLocation> parts))
                {
                    SplitedMepCurvesInfo[curve.MepCurve.UniqueId] = parts = new List<MepCurveAndLocation>();
                }

                if (!parts.Any(p => p.MepCurve.Id == curve.MepCurve.Id))
                {
                    parts.Add(curve);
                }
            }
        }

        public Dictionary<string, List<MepCurveAndLocation>> SplitedMepCurvesInfo { get; } = new Dictionary<string, List<MepCurveAndLocation>>();

        /// <summary>The part of the curve <paramref name="originalGuid"/> nearest to <paramref name="point"/> (on it when the point is); null when none is known.</summary>
        public MepCurveAndLocation GetPipeForSplitByOriginalPipeGuidAndPoint(string originalGuid, XYZ point)
        {
            if (originalGuid == null || point == null || !SplitedMepCurvesInfo.TryGetValue(originalGuid, out List<MepCurveAndLocation> parts))
            {
                return null;
            }

            return parts.Where(p => p.MepCurve.IsValidObject)
                .Select(p => new { Part = p, Line = (p.MepCurve.Location as LocationCurve)?.Curve })
                .Where(p => p.Line != null)
                .OrderBy(p => p.Line.Distance(point))
                .Select(p => p.Part).FirstOrDefault();
        }

        public void AddNewSplitPartByOriginalGuid(string originalGuid, MEPCurve newPart)
        {
            if (originalGuid != null && newPart != null && SplitedMepCurvesInfo.TryGetValue(originalGuid, out List<MepCurveAndLocation> parts))
            {
                parts.Add(new MepCurveAndLocation(newPart, (newPart.Location as LocationCurve)?.Curve as Line));
            }
        }
    }
}
