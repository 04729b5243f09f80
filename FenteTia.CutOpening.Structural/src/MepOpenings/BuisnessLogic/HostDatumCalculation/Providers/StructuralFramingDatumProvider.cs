/*
 * Builds a StructuralColumnDatumInfo for a structural framing host. It gathers every face of the
 * element together with the symbol-geometry transform returned by reference. It also records the
 * beam location curve and bounding planes from a beam parser. Vectors are not set and stay null. A
 * null host, or any exception along the way, returns null. There is no cache, so ClearCache and
 * RemoveItem do nothing.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry;
using FenteTia.Utilities.GenericUtils;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers
{
    public class StructuralFramingDatumProvider : IHostDatumProvider, FenteTia.Common.ValueProviders.Interfaces.IValueProvider<ElementPair, IHostDatumInfo>
    {
        private CoBimCoreManager _docH;
        private IBeamParserBase _beamBoundingPlanesParser;

        public StructuralFramingDatumProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            // The bounding-planes parser is built once per provider instance and reused for every
            // host.
            _beamBoundingPlanesParser = new BeamParserOnlyBoundigPlanesProvider().Construct();
        }

        public IHostDatumInfo Provide(ElementPair item)
        {
            try
            {
                if(item?.HostElement?.oElement != null)
                {
                    // Starts as identity. GetFacesAll can replace it through the ref parameter
                    // with the transform of the element's symbol geometry.
                    Transform symbolGeometryTransform = Transform.Identity;

                    List<FaceInfo> facesOriginal = FaceInfo.GetFacesAll(item.HostElement.oElement, ref symbolGeometryTransform);

                    Curve hostBeamLC = BeamUtils.GetLocationCurveForBeam(item.HostElement.oElement);
                    symbolGeometryTransform.Inverse.OfVector(hostBeamLC.GetVectorOfCurve());

                    // The parser is given the identity transform, not symbolGeometryTransform. If
                    // the parse result isn't an IParsedElement, Bp becomes null, but the datum is
                    // still returned.
                    BoundingPlanes bp = (_beamBoundingPlanesParser.Parse(item.HostElement.oElement, Transform.Identity) as IParsedElement)?.BP;

                    // The result is the column datum type even for beams, because it is the model
                    // that carries SymbolGeometryTransform and a preset Bp.
                    return new StructuralColumnDatumInfo()
                    {
                        DocInfo = item.HostElement.DocInfo,
                        E = item.HostElement.oElement,
                        Faces = facesOriginal,
                        LC = hostBeamLC,
                        SymbolGeometryTransform = symbolGeometryTransform,
                        Bp = bp
                    };
                }
            }
            catch
            {

            }

            return null;
        }

        public void ClearCache()
        {

        }

        public void RemoveItem(string guid)
        {
           
        }
    }
}
