using System.Xml.Serialization;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils.StorageClasses;

namespace FenteTia.Revit.Extentions.Common.StorageClasses
{
    /// <summary>The cross-section of an element: a box's, a round one's, or a cylinder lying across.</summary>
    public enum Shape
    {
        Rectangular,
        Round,
        Cylinder
    }

    /// <summary>
    /// What an imported (IFC) element is, seen as a straight MEP or framing member: its category, its section shape and
    /// size, and the two end points of its axis.
    /// </summary>
    public class InsertElementData
    {
        public BuiltInCategory Category { get; set; }
        public Shape Shape { get; set; }

        /// <summary>The section's first size: the width, or the diameter of a round section.</summary>
        public double Dimention0 { get; set; }

        /// <summary>The section's second size: the height, or the diameter of a round section.</summary>
        public double Dimention1 { get; set; }

        /// <summary>The section's width and height directions.</summary>
        public InsertElements.InsertElements.MepCurveWHVectors WHVectors { get; set; }

        /// <summary>The two end points of the element's axis.</summary>
        [XmlIgnore]
        public List<XYZ> LocationPoints { get; set; } = new List<XYZ>();

        /// <summary><see cref="LocationPoints"/> as serialized.</summary>
        [XmlArray("LocationPoints")]
        public XYZPoint[] LocationPointsData
        {
            get => (LocationPoints ?? new List<XYZ>()).Where(p => p != null).Select(p => new XYZPoint(p)).ToArray();
            set => LocationPoints = (value ?? new XYZPoint[0]).Select(p => p.XYZ).ToList();
        }
    }
}
