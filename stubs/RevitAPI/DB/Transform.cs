// Stand-in for the Revit API (Autodesk.Revit.DB): an affine map given by its origin and three basis vectors.
namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform()
        {
        }

        public static Transform Identity => new Transform { Origin = XYZ.Zero, BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ };

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        /// <summary>The transform with its basis vectors scaled by <paramref name="scale"/>, its origin kept.</summary>
        public Transform ScaleBasis(double scale)
        {
            Transform t = Identity;
            t.Origin = Origin;
            t.BasisX = BasisX * scale;
            t.BasisY = BasisY * scale;
            t.BasisZ = BasisZ * scale;
            return t;
        }

        public bool IsIdentity => Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector)
        {
            Transform t = Identity;
            t.Origin = vector;
            return t;
        }

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            XYZ Rotate(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            Transform t = Identity;
            t.BasisX = Rotate(XYZ.BasisX);
            t.BasisY = Rotate(XYZ.BasisY);
            t.BasisZ = Rotate(XYZ.BasisZ);
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);

        public Transform Multiply(Transform right)
        {
            return new Transform
            {
                Origin = OfPoint(right.Origin),
                BasisX = OfVector(right.BasisX),
                BasisY = OfVector(right.BasisY),
                BasisZ = OfVector(right.BasisZ)
            };
        }

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        /// <summary>The inverse of an orthonormal or general 3x3 basis with translation.</summary>
        public Transform Inverse
        {
            get
            {
                double[,] m =
                {
                    { BasisX.X, BasisY.X, BasisZ.X },
                    { BasisX.Y, BasisY.Y, BasisZ.Y },
                    { BasisX.Z, BasisY.Z, BasisZ.Z }
                };
                double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                             - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                             + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
                double[,] inv = new double[3, 3];
                for (int r = 0; r < 3; r++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        int r1 = (c + 1) % 3, r2 = (c + 2) % 3, c1 = (r + 1) % 3, c2 = (r + 2) % 3;
                        inv[r, c] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / det;
                    }
                }

                Transform t = new Transform
                {
                    BasisX = new XYZ(inv[0, 0], inv[1, 0], inv[2, 0]),
                    BasisY = new XYZ(inv[0, 1], inv[1, 1], inv[2, 1]),
                    BasisZ = new XYZ(inv[0, 2], inv[1, 2], inv[2, 2]),
                    Origin = XYZ.Zero
                };
                t.Origin = -t.OfVector(Origin);
                return t;
            }
        }
    }
}
