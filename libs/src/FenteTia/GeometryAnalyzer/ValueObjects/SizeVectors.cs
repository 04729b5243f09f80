using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.ValueObjects
{
    /// <summary>The three directions of an element's size: width, height and length.</summary>
    public class SizeVectors
    {
        public SizeVectors(XYZ w, XYZ h, XYZ l)
        {
            W = w;
            H = h;
            L = l;
        }

        public XYZ W { get; set; }
        public XYZ H { get; set; }
        public XYZ L { get; set; }

        /// <summary>Width along the transform's X, height along its Y, length along its Z.</summary>
        /// <summary>The three directions turned by <paramref name="transform"/>.</summary>
        public SizeVectors GetTransformed(Transform transform) =>
            new SizeVectors(transform.OfVector(W), transform.OfVector(H), transform.OfVector(L));

        public static SizeVectors Create(Transform transform) => new SizeVectors(transform.BasisX, transform.BasisY, transform.BasisZ);
    }
}
