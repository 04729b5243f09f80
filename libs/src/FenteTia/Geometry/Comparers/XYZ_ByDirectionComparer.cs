using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Comparers
{
    /// <summary>Orders points by how far they come along a direction.</summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction.Normalize();
        }

        public int Compare(XYZ x, XYZ y) => x.DotProduct(_direction).CompareTo(y.DotProduct(_direction));
    }
}
