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

        public XYZ W { get; }
        public XYZ H { get; }
        public XYZ L { get; }

        /// <summary>Width along the transform's X, height along its Y, length along its Z.</summary>
        public static SizeVectors Create(Transform transform) => new SizeVectors(transform.BasisX, transform.BasisY, transform.BasisZ);
    }
}
