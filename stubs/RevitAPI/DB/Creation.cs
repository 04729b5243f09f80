// Stand-in for the Revit API (Autodesk.Revit.Creation): placing family instances, and moving elements.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    /// <summary>The element factory of a document (<c>doc.Create</c>).</summary>
    public partial class Document
    {
        private readonly DB.Document _document;

        public Document(DB.Document document)
        {
            _document = document;
        }

        private FamilyInstance Place(XYZ location, FamilySymbol symbol, XYZ handDirection, XYZ normal)
        {
            if (symbol == null)
            {
                throw new Exceptions.ArgumentNullException(nameof(symbol));
            }

            if (!symbol.IsActive)
            {
                throw new Exceptions.ArgumentException("The symbol is not active.");
            }

            var instance = new FamilyInstance(_document, symbol, location);
            Transform t = Transform.Identity;
            t.Origin = location;
            XYZ z = (normal ?? XYZ.BasisZ).Normalize();
            XYZ x = handDirection == null || handDirection.IsZeroLength() ? DefaultDirection(z) : (handDirection - z * handDirection.DotProduct(z)).Normalize();
            if (x.IsZeroLength())
            {
                x = DefaultDirection(z);
            }

            t.BasisX = x;
            t.BasisZ = z;
            t.BasisY = z.CrossProduct(x);
            instance.Transform = t;
            return instance;
        }

        /// <summary>The X of an instance placed with no direction: up on a vertical face, else the face plane's X.</summary>
        private static XYZ DefaultDirection(XYZ normal) => Math.Abs(normal.Z) < 1e-9 ? XYZ.BasisZ : Plane.CreateByNormalAndOrigin(normal, XYZ.Zero).XVec;

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            FamilyInstance instance = Place(location, symbol, XYZ.BasisX, XYZ.BasisZ);
            instance.StructuralType = structuralType;
            return instance;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = NewFamilyInstance(location, symbol, structuralType);
            instance.LevelId = level?.Id ?? ElementId.InvalidElementId;
            return instance;
        }

        /// <summary>An instance hosted by <paramref name="host"/>: in a wall it faces the wall's exterior side.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            XYZ hand = XYZ.BasisX;
            if (host is Wall wall && ((LocationCurve)wall.Location).Curve is Line line)
            {
                hand = line.Direction;
            }

            FamilyInstance instance = Place(location, symbol, hand, XYZ.BasisZ);
            instance.Host = host;
            instance.StructuralType = structuralType;
            instance.LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId;
            return instance;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) =>
            NewFamilyInstance(location, symbol, host, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType)
        {
            FamilyInstance instance = Place(location, symbol, referenceDirection, XYZ.BasisZ);
            instance.Host = host;
            instance.StructuralType = structuralType;
            instance.LevelId = host?.LevelId ?? ElementId.InvalidElementId;
            return instance;
        }

        /// <summary>
        /// A face-based instance on the face <paramref name="reference"/> points at, its Z along the face normal; a
        /// location off the face is taken to its projection on the face.
        /// </summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            Face face = reference?.GeometryObject as Face ?? throw new Exceptions.ArgumentException("The reference is not a reference to a face.");
            location = OnFace(face, location);
            FamilyInstance instance = Place(location, symbol, referenceDirection, NormalAt(face, location));
            ElementId hostId = reference.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_FOREIGN ? reference.ElementId : reference.ElementId;
            instance.Host = _document.GetElement(hostId);
            instance.HostFace = reference;
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            Reference reference = face.Reference;
            if (reference != null)
            {
                return NewFamilyInstance(reference, location, referenceDirection, symbol);
            }

            location = OnFace(face, location);
            return Place(location, symbol, referenceDirection, NormalAt(face, location));
        }

        /// <summary>The projection of <paramref name="point"/> on the face; the point itself when it does not project onto it.</summary>
        private static XYZ OnFace(Face face, XYZ point) => face.Project(point)?.XYZPoint ?? point;

        private static XYZ NormalAt(Face face, XYZ point)
        {
            IntersectionResult projection = face.Project(point);
            return face.ComputeNormal(projection?.UVPoint ?? new UV());
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private Creation.Document _create;

        public Creation.Document Create => _create ??= new Creation.Document(this);
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            Element element = document.GetElement(elementId);
            switch (element)
            {
                case Instance instance:
                    Transform t = instance.GetTransform();
                    t.Origin = t.Origin + translation;
                    instance.Transform = t;
                    MoveConnectors(instance, Transform.CreateTranslation(translation));
                    if (instance.Location is LocationCurve movedCurve)
                    {
                        // A curve-driven instance (a beam) carries its location curve along.
                        movedCurve.Curve = movedCurve.Curve.CreateTransformed(Transform.CreateTranslation(translation));
                    }

                    break;
                case { Location: LocationPoint lp }:
                    lp.Point = lp.Point + translation;
                    break;
                case { Location: LocationCurve lc }:
                    lc.Curve = lc.Curve.CreateTransformed(Transform.CreateTranslation(translation));
                    if (element is MEPCurve mep)
                    {
                        mep.SetSize(mep.Width, mep.Height);
                    }

                    break;
            }
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementIds, XYZ translation)
        {
            foreach (ElementId id in elementIds)
            {
                MoveElement(document, id, translation);
            }
        }

        /// <summary>Rotates the element about the axis line by <paramref name="angle"/> radians.</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            Element element = document.GetElement(elementId);
            Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            switch (element)
            {
                case Instance instance:
                    instance.Transform = rotation.Multiply(instance.GetTransform());
                    MoveConnectors(instance, rotation);
                    if (instance.Location is LocationCurve rotatedCurve)
                    {
                        rotatedCurve.Curve = rotatedCurve.Curve.CreateTransformed(rotation);
                    }

                    break;
                case { Location: LocationPoint lp }:
                    lp.Point = rotation.OfPoint(lp.Point);
                    lp.Rotation += angle;
                    break;
                case { Location: LocationCurve lc }:
                    lc.Curve = lc.Curve.CreateTransformed(rotation);
                    if (element is MEPCurve mep)
                    {
                        mep.SetSize(mep.Width, mep.Height);
                    }

                    break;
            }
        }

        /// <summary>The connectors of an MEP family instance move with it.</summary>
        private static void MoveConnectors(Instance instance, Transform transform)
        {
            if (instance is FamilyInstance { MEPModel: not null } fi)
            {
                foreach (Connector c in fi.MEPModel.ConnectorManager.Connectors)
                {
                    c.CoordinateSystem = transform.Multiply(c.CoordinateSystem);
                }
            }
        }

        public static void RotateElements(Document document, ICollection<ElementId> elementIds, Line axis, double angle)
        {
            foreach (ElementId id in elementIds)
            {
                RotateElement(document, id, axis, angle);
            }
        }
    }
}
