using Autodesk.Revit.DB;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;

namespace FenteTia.Revit.Extentions.MEP.DuctAccesories
{
    /// <summary>Placing duct accessories (dampers) in line with the MEP curves they sit in.</summary>
    public static class Utilities
    {
        /// <summary>The middle of the accessory: between its first two connectors, else its location point.</summary>
        private static XYZ Centre(FamilyInstance accessory)
        {
            List<Connector> connectors = accessory.GetConnectors();
            return connectors.Count >= 2 ? (connectors[0].Origin + connectors[1].Origin) / 2 : (accessory.Location as LocationPoint)?.Point;
        }

        /// <summary>Moves the accessory so that its middle lies at <paramref name="point"/>.</summary>
        public static void CorrectPosition(Document document, FamilyInstance accessory, XYZ point)
        {
            XYZ centre = Centre(accessory);
            if (centre != null && !centre.IsAlmostEqualTo(point))
            {
                ElementTransformUtils.MoveElement(document, accessory.Id, point - centre);
            }
        }

        /// <summary>
        /// Turns the accessory about <paramref name="point"/> so that the line through its connectors runs along
        /// <paramref name="direction"/> and its connectors' width runs along the curve's width vector.
        /// </summary>
        public static void RotateAccesoryByMepCurveVectors(Document document, FamilyInstance accessory, XYZ point, MepCurveWHVectors vectors, XYZ direction)
        {
            Line axis = ConnectorUtils.GetLineBetweenTwoConnector(accessory);
            XYZ d = direction.Normalize();
            if (axis != null)
            {
                XYZ current = axis.Direction;
                XYZ turn = current.CrossProduct(d);
                double angle = current.AngleTo(d);
                if (!turn.IsZeroLength() && angle > 1e-9)
                {
                    ElementTransformUtils.RotateElement(document, accessory.Id, Line.CreateUnbound(point, turn), angle);
                }
            }

            Connector connector = accessory.GetConnectors().FirstOrDefault();
            XYZ width = vectors?.WidthVector;
            if (connector == null || width == null)
            {
                return;
            }

            XYZ have = connector.CoordinateSystem.BasisX - d * connector.CoordinateSystem.BasisX.DotProduct(d);
            XYZ want = width - d * width.DotProduct(d);
            if (have.IsZeroLength() || want.IsZeroLength())
            {
                return;
            }

            double twist = Math.Atan2(have.CrossProduct(want).DotProduct(d), have.DotProduct(want));
            if (Math.Abs(twist) > 1e-9)
            {
                ElementTransformUtils.RotateElement(document, accessory.Id, Line.CreateUnbound(point, d), twist);
            }
        }

        /// <summary>
        /// True when, with the accessory at <paramref name="point"/> reaching <paramref name="distance"/> into the curve
        /// along <paramref name="direction"/>, some of the curve is left beyond it.
        /// </summary>
        public static bool CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(Line mepCurveLine, XYZ point, XYZ direction, double distance)
        {
            if (mepCurveLine == null)
            {
                return false;
            }

            XYZ reach = point + direction.Normalize() * distance;
            XYZ farEnd = new[] { mepCurveLine.GetEndPoint(0), mepCurveLine.GetEndPoint(1) }
                .OrderByDescending(e => (e - point).DotProduct(direction)).First();
            return (farEnd - reach).DotProduct(direction.Normalize()) > 1e-6;
        }

        /// <summary>
        /// Puts <paramref name="symbol"/> in line into <paramref name="mepCurve"/> at <paramref name="point"/>: the curve
        /// is broken there (the new part is <paramref name="newMepCurve"/>), the accessory is placed on the curve's level,
        /// centred on the point, turned along the curve with its width along the curve's width, sized by the curve's
        /// connector, and connected to both parts, each ending at the accessory's connector it meets.
        /// </summary>
        public static FamilyInstance InsertAccesory(Document document, FamilySymbol symbol, XYZ point, MEPCurve mepCurve, out MEPCurve newMepCurve)
        {
            newMepCurve = null;
            if (document == null || symbol == null || point == null || mepCurve == null)
            {
                return null;
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            Line line = (Line)((LocationCurve)mepCurve.Location).Curve;
            XYZ onCurve = line.Project(point)?.XYZPoint ?? point;
            ElementId newId = mepCurve is Autodesk.Revit.DB.Mechanical.Duct
                ? Autodesk.Revit.DB.Mechanical.MechanicalUtils.BreakCurve(document, mepCurve.Id, onCurve)
                : Autodesk.Revit.DB.Plumbing.PlumbingUtils.BreakCurve(document, mepCurve.Id, onCurve);
            newMepCurve = document.GetElement(newId) as MEPCurve;
            MepCurveWHVectors vectors = mepCurve.GetMepCurveWHVectorsByPositiveDirection();
            FamilyInstance accessory = document.Create.NewFamilyInstance(onCurve, symbol, document.GetElement(mepCurve.LevelId) as Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            // Regenerated so that the new instance has its connectors.
            document.Regenerate();
            CorrectPosition(document, accessory, onCurve);
            RotateAccesoryByMepCurveVectors(document, accessory, onCurve, vectors, line.Direction);
            ConnectorUtils.SetDimentionsByMepCurveConnector(accessory, vectors?.Connector);
            foreach (MEPCurve part in new[] { mepCurve, newMepCurve }.Where(p => p != null))
            {
                ConnectToAccessory(part, onCurve, accessory);
            }

            return accessory;
        }

        /// <summary>
        /// Moves the end of <paramref name="part"/> at the break <paramref name="point"/> to the free accessory connector
        /// on the part's side (the one nearer its other end) and connects the two there.
        /// </summary>
        private static void ConnectToAccessory(MEPCurve part, XYZ point, FamilyInstance accessory)
        {
            LocationCurve location = (LocationCurve)part.Location;
            int atBreak = location.Curve.GetEndPoint(0).DistanceTo(point) <= location.Curve.GetEndPoint(1).DistanceTo(point) ? 0 : 1;
            XYZ otherEnd = location.Curve.GetEndPoint(1 - atBreak);
            Connector connector = ConnectorUtils.GetConnectorNearest(accessory.GetConnectors().Where(c => !c.IsConnected), otherEnd);
            if (connector == null)
            {
                return;
            }

            location.Curve = atBreak == 0 ? Line.CreateBound(connector.Origin, otherEnd) : Line.CreateBound(otherEnd, connector.Origin);
            ConnectorUtils.GetConnectorNearest(part.GetConnectors(), connector.Origin).ConnectTo(connector);
        }
    }
}
