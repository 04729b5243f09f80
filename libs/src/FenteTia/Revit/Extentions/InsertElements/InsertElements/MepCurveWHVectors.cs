using System.Xml.Serialization;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils.StorageClasses;

namespace FenteTia.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The width and height directions of an MEP profile, and the connector they were read from. Serialized, it keeps
    /// the directions (as plain numbers) and not the connector.
    /// </summary>
    public class MepCurveWHVectors
    {
        private XYZ _basisVector;

        /// <summary>The width, height and run (basis) directions as size vectors.</summary>
        public GeometryAnalyzer.ValueObjects.SizeVectors GetSizeVectors() => new GeometryAnalyzer.ValueObjects.SizeVectors(WidthVector, HeigthVector, BasisVector);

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

        [XmlIgnore]
        public XYZ WidthVector { get; set; }

        [XmlIgnore]
        public XYZ HeigthVector { get; set; }

        [XmlIgnore]
        public Connector Connector { get; set; }

        /// <summary><see cref="WidthVector"/> as serialized.</summary>
        [XmlElement("WidthVector")]
        public XYZPoint WidthVectorData
        {
            get => WidthVector == null ? null : new XYZPoint(WidthVector);
            set => WidthVector = value?.XYZ;
        }

        /// <summary><see cref="HeigthVector"/> as serialized.</summary>
        [XmlElement("HeigthVector")]
        public XYZPoint HeigthVectorData
        {
            get => HeigthVector == null ? null : new XYZPoint(HeigthVector);
            set => HeigthVector = value?.XYZ;
        }

        /// <summary>The basis vector as serialized: only one that was set, not the one worked out.</summary>
        [XmlElement("BasisVector")]
        public XYZPoint BasisVectorData
        {
            get => _basisVector == null ? null : new XYZPoint(_basisVector);
            set => _basisVector = value?.XYZ;
        }

        /// <summary>The direction along the MEP element; unless set, width × height (the connector's outward Z).</summary>
        [XmlIgnore]
        public XYZ BasisVector
        {
            get => _basisVector ?? (WidthVector != null && HeigthVector != null ? WidthVector.CrossProduct(HeigthVector).Normalize() : null);
            set => _basisVector = value;
        }
    }
}
