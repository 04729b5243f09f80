/*
 * Holds one Revit element's placement data: its id, insertion point, host, facing and hand
 * orientation vectors, and rotation. Each value is a plain read-write property with no validation
 * or shared state, so callers can record placement once and later read or change any part in any
 * order.
 */
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        private double _rotation;

        /// <summary>
        /// Original hand orientation of the element.
        /// </summary>
        public XYZ HandOrientation
        {
            get
            {
                return _handOrientation;
            }
            set
            {
                _handOrientation = value;
            }
        }

        public XYZ FacingOrientation
        {
            get { return _facingOrientation; }
            set { _facingOrientation = value; }
        }

        /// <summary>
        /// rad
        /// </summary>
        public double Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        /// <summary>
        /// Host of the element, e.g. the wall of a door or window.
        /// </summary>
        public Element Host
        {
            get
            {
                return _host;
            }
            set
            {
                _host = value;
            }
        }

        /// <summary>
        /// Leaves FacingOrientation and HandOrientation null and Rotation at 0.0, so code reading
        /// those values after this constructor must handle null vectors.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }

        /// <summary>
        /// Stores every argument as given, including a null host or null vectors; rotation is
        /// expected in radians, so a quarter turn is passed as about 1.5708.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ InsertionPoint
        {
            get { return _insertionPoint; }
            set { _insertionPoint = value; }
        }

        public ElementId Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
