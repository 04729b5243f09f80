using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>The width and height directions of an MEP profile, and the connector they were read from.</summary>
    public class MepCurveWHVectors
    {
        private XYZ _basisVector;

        public MepCurveWHVectors()
        {
        }

        public MepCurveWHVectors(XYZ widthVector, XYZ heigthVector)
        {
            WidthVector = widthVector;
            HeigthVector = heigthVector;
        }

        public MepCurveWHVectors(XYZ widthVector, XYZ heigthVector, Connector connector) : this(widthVector, heigthVector)
        {
            Connector = connector;
        }

        public XYZ WidthVector { get; set; }
        public XYZ HeigthVector { get; set; }
        public Connector Connector { get; set; }

        /// <summary>The direction along the MEP element; unless set, width × height (the connector's outward Z).</summary>
        public XYZ BasisVector
        {
            get => _basisVector ?? (WidthVector != null && HeigthVector != null ? WidthVector.CrossProduct(HeigthVector).Normalize() : null);
            set => _basisVector = value;
        }
    }
}
