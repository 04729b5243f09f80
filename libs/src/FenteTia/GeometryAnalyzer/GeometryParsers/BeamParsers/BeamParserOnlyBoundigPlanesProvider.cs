using Autodesk.Revit.DB;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>Makes the beam parser that reads only the bounding planes of a beam or column.</summary>
    public class BeamParserOnlyBoundigPlanesProvider
    {
        /// <summary>The parser; <paramref name="transform"/>, when given, is applied to every element's geometry first.</summary>
        public IBeamParserBase Construct(Transform transform = null) => new BoundingPlanesBeamParser(transform);

        private class ParsedElement : IParsedElement
        {
            public Element E { get; set; }
            public BoundingPlanes BP { get; set; }
        }

        /// <summary>
        /// Bounds a member by its outermost flat faces: back and front along its axis (the location curve, or its longest
        /// side), right and left across it horizontally, top and bottom across it upwards.
        /// </summary>
        private class BoundingPlanesBeamParser : IBeamParserBase
        {
            private readonly Transform _transform;

            public BoundingPlanesBeamParser(Transform transform)
            {
                _transform = transform;
            }

            public IParsedElement Parse(Element element, Transform transform)
            {
                Transform total = (transform ?? Transform.Identity).Multiply(_transform ?? Transform.Identity);
                List<PlanarFace> faces = element.GetSolids().Select(s => SolidUtils.CreateTransformed(s, total)).SelectMany(s => s.Faces.OfType<PlanarFace>()).ToList();
                if (faces.Count == 0)
                {
                    return null;
                }

                XYZ axis = element.GetVectorOfElementLocationCurve() is XYZ along ? total.OfVector(along).Normalize()
                    : faces.Select(f => f.FaceNormal).OrderByDescending(n => faces.Max(f => f.Origin.DotProduct(n)) - faces.Min(f => f.Origin.DotProduct(n))).First();
                XYZ right = axis.CrossProduct(XYZ.BasisZ);
                right = right.IsZeroLength() ? XYZ.BasisX : right.Normalize();
                XYZ up = right.CrossProduct(axis).Normalize();

                Plane Outermost(XYZ direction)
                {
                    PlanarFace best = faces.Where(f => f.FaceNormal.DotProduct(direction) > 1 - 1e-6).OrderByDescending(f => f.Origin.DotProduct(direction)).FirstOrDefault();
                    return best == null ? null : Plane.CreateByNormalAndOrigin(best.FaceNormal, best.Origin);
                }

                return new ParsedElement
                {
                    E = element,
                    BP = new BoundingPlanes(Outermost(right.Negate()), Outermost(right), Outermost(up), Outermost(up.Negate()), Outermost(axis.Negate()), Outermost(axis))
                };
            }
        }
    }
}
