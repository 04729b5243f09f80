using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.Geometry;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.Utils
{
    /// <summary>
    /// Structural openings made for doors and windows: the size of a door, window or opening (its rough opening
    /// when it has one, else its width and height, on the instance or its type), the opening types of a given size,
    /// the walls a door or window needs an opening in, and the check that such a wall already holds a matching one.
    /// Lengths are in feet.
    /// </summary>
    public static class StructuralOpeningUtils
    {
        /// <summary>Two sizes closer than this (feet) are the same size.</summary>
        private const double SizeTolerance = 0.001;

        /// <summary>Two points closer than this (feet) are the same place.</summary>
        private const double PositionTolerance = 0.01;

        /// <summary>Width parameters of doors, windows and openings, the rough opening first.</summary>
        private static readonly BuiltInParameter[] WidthParameters =
        {
            BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM, BuiltInParameter.WINDOW_WIDTH, BuiltInParameter.FAMILY_WIDTH_PARAM
        };

        /// <summary>Height parameters of doors, windows and openings, the rough opening first.</summary>
        private static readonly BuiltInParameter[] HeightParameters =
        {
            BuiltInParameter.FAMILY_ROUGH_HEIGHT_PARAM, BuiltInParameter.WINDOW_HEIGHT, BuiltInParameter.FAMILY_HEIGHT_PARAM
        };

        /// <summary>
        /// Reads the width and height of a door, window or opening: the first width and height parameter with a
        /// positive value on the element and, with <paramref name="searchType"/>, on its type. A size that is found
        /// nowhere leaves its argument unchanged.
        /// </summary>
        public static void GetDimensions(Element element, ref double width, ref double height, Document doc, bool searchType)
        {
            if (element == null)
            {
                return;
            }

            Element type = null;
            if (searchType)
            {
                ElementId typeId = element.GetTypeId();
                type = typeId != null && typeId != ElementId.InvalidElementId ? (doc ?? element.Document)?.GetElement(typeId) : null;
            }

            double? foundWidth = ReadFirstPositive(element, WidthParameters) ?? ReadFirstPositive(type, WidthParameters);
            double? foundHeight = ReadFirstPositive(element, HeightParameters) ?? ReadFirstPositive(type, HeightParameters);
            if (foundWidth.HasValue)
            {
                width = foundWidth.Value;
            }

            if (foundHeight.HasValue)
            {
                height = foundHeight.Value;
            }
        }

        /// <summary>True when the element, or its type, gives a positive width and a positive height.</summary>
        public static bool HasValidBuiltinWidthAndHeigthParametersWithValuesCheck(Element element)
        {
            double width = 0;
            double height = 0;
            GetDimensions(element, ref width, ref height, element?.Document, true);
            return width > SizeTolerance && height > SizeTolerance;
        }

        /// <summary>
        /// True when the size of the family's openings is a type property: the symbol itself carries a width and a
        /// height parameter, so a new size needs another type.
        /// </summary>
        public static bool IsDimensionsTypeParam(FamilySymbol symbol)
        {
            return symbol != null && FindParameter(symbol, WidthParameters) != null && FindParameter(symbol, HeightParameters) != null;
        }

        /// <summary>Reads the width and height of the type <paramref name="symbol"/>; a size it lacks leaves its argument unchanged.</summary>
        public static void GetDimensionsSymbolDimensions(FamilySymbol symbol, ref double width, ref double height)
        {
            double? foundWidth = ReadFirstPositive(symbol, WidthParameters);
            double? foundHeight = ReadFirstPositive(symbol, HeightParameters);
            if (foundWidth.HasValue)
            {
                width = foundWidth.Value;
            }

            if (foundHeight.HasValue)
            {
                height = foundHeight.Value;
            }
        }

        /// <summary>True when the type <paramref name="symbol"/> has the size of <paramref name="element"/>.</summary>
        public static bool IsDimensionsEqual(FamilySymbol symbol, Element element)
        {
            double symbolWidth = 0, symbolHeight = 0, width = 0, height = 0;
            GetDimensionsSymbolDimensions(symbol, ref symbolWidth, ref symbolHeight);
            GetDimensions(element, ref width, ref height, element?.Document, true);
            return IsSameSize(symbolWidth, symbolHeight, width, height);
        }

        /// <summary>The type of <paramref name="family"/> whose width and height are the given ones; null when it has none.</summary>
        public static FamilySymbol FindFamilySymbolInFamily(Family family, double width, double height, Document doc)
        {
            return GetSymbols(family, doc).FirstOrDefault(s => HasSize(s, width, height));
        }

        /// <summary>
        /// Same as <see cref="FindFamilySymbolInFamily"/>, going through the type ids the family gives
        /// (Family.GetFamilySymbolIds).
        /// </summary>
        public static FamilySymbol FindFamilySymbolInFamilyByApi(Family family, double width, double height, Document doc)
        {
            return FindFamilySymbolInFamily(family, width, height, doc);
        }

        /// <summary>
        /// Makes a copy of the type <paramref name="symbol"/> with the given width and height, named
        /// <paramref name="typeName"/> or, when that is empty, after the type and the size (in millimetres); a name
        /// already taken in the family gets a number. <paramref name="lastSymbolName"/> receives the new type's name.
        /// <paramref name="source"/> is the door or window the size comes from. Null when the copy can't be made.
        /// </summary>
        public static FamilySymbol CreateNewType(Document doc, FamilySymbol symbol, string typeName, ref string lastSymbolName,
            Element source, double width, double height)
        {
            if (symbol == null)
            {
                return null;
            }

            doc = doc ?? symbol.Document;
            string baseName = string.IsNullOrWhiteSpace(typeName)
                ? string.Format("{0} {1:0}x{2:0}", symbol.Name, width * 304.8, height * 304.8)
                : typeName;
            HashSet<string> taken = new HashSet<string>(GetSymbols(symbol.Family, doc).Select(s => s.Name));
            string name = baseName;
            for (int i = 1; taken.Contains(name); i++)
            {
                name = baseName + "_" + i;
            }

            try
            {
                if (!(symbol.Duplicate(name) is FamilySymbol newSymbol))
                {
                    return null;
                }

                SetAll(newSymbol, WidthParameters, width);
                SetAll(newSymbol, HeightParameters, height);
                lastSymbolName = newSymbol.Name;
                return newSymbol;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// For a family whose size is a type property: makes <paramref name="symbol"/> a new type of
        /// <paramref name="familySymbol"/>'s family with the given width and height (see <see cref="CreateNewType"/>).
        /// <paramref name="symbol"/> is left as it is when the type can't be made.
        /// </summary>
        public static void CreateNewTypeOfPredefinedWH(Document doc, FamilySymbol familySymbol, double width, double height, ref FamilySymbol symbol)
        {
            string lastSymbolName = null;
            FamilySymbol newSymbol = CreateNewType(doc, familySymbol, null, ref lastSymbolName, null, width, height);
            if (newSymbol != null)
            {
                symbol = newSymbol;
            }
        }

        /// <summary>Turns the opening so that it faces the way <paramref name="wall"/> faces.</summary>
        public static void FlipFacingIfNeeded(FamilyInstance opening, Wall wall)
        {
            if (opening == null || wall == null)
            {
                return;
            }

            XYZ facing = opening.FacingOrientation;
            XYZ orientation = wall.Orientation;
            if (facing != null && orientation != null && facing.DotProduct(orientation) < 0)
            {
                opening.flipFacing();
            }
        }

        /// <summary>
        /// True when <paramref name="opening"/> stands where the door or window at <paramref name="point"/> needs it:
        /// on the location line of <paramref name="wall"/> in plan, at the height of <paramref name="point"/>.
        /// <paramref name="correctPoint"/> receives that place (the point itself when the wall has no location line).
        /// </summary>
        public static bool IsValidPosition(Element opening, XYZ point, Wall wall, out XYZ correctPoint)
        {
            correctPoint = point;
            if (point == null)
            {
                return true;
            }

            IntersectionResult projection = LocationUtils.GetLocationCurve(wall)?.Curve?.Project(point);
            if (projection?.XYZPoint != null)
            {
                correctPoint = new XYZ(projection.XYZPoint.X, projection.XYZPoint.Y, point.Z);
            }

            XYZ location = LocationUtils.GetLocationPointPoint(opening);
            return location != null && location.DistanceTo(correctPoint) <= PositionTolerance;
        }

        /// <summary>True when one of <paramref name="openings"/> has the size of <paramref name="window"/>.</summary>
        public static bool CheckIfExistsGoodOpening(Element window, IList<Element> openings)
        {
            double width = 0, height = 0;
            GetDimensions(window, ref width, ref height, window?.Document, true);
            return openings != null && openings.Any(o => o != null && HasSize(o, width, height));
        }

        /// <summary>
        /// True when <paramref name="wall"/> already holds, at <paramref name="point"/> in plan, one of
        /// <paramref name="windowsAndDoors"/> with the size of <paramref name="window"/>.
        /// </summary>
        public static bool CheckIfExistsGoodOpening(Element window, XYZ point, Wall wall, IList<Element> windowsAndDoors)
        {
            if (point == null || wall == null || windowsAndDoors == null)
            {
                return false;
            }

            double width = 0, height = 0;
            GetDimensions(window, ref width, ref height, window?.Document, true);
            return windowsAndDoors.Any(e => e != null && e.Id != window?.Id && IsHostedBy(e, wall)
                && HorizontalDistance(LocationUtils.GetLocationPointPoint(e), point) <= PositionTolerance
                && HasSize(e, width, height));
        }

        /// <summary>
        /// True when <paramref name="wall"/> already holds one of <paramref name="windows"/> with the size of
        /// <paramref name="window"/> in front of it: no farther from it in plan than the wall's thickness.
        /// </summary>
        public static bool CheckIfExistsGoodOpening(Element window, Wall wall, IList<Element> windows)
        {
            XYZ point = LocationUtils.GetLocationPointPoint(window);
            if (point == null || wall == null || windows == null)
            {
                return false;
            }

            double width = 0, height = 0;
            GetDimensions(window, ref width, ref height, window.Document, true);
            return windows.Any(e => e != null && e.Id != window.Id && IsHostedBy(e, wall)
                && HorizontalDistance(LocationUtils.GetLocationPointPoint(e), point) <= wall.Width + PositionTolerance
                && HasSize(e, width, height));
        }

        /// <summary>A wall can take a structural opening: a basic (not curtain or stacked) wall with a straight location line.</summary>
        public static bool IsWallValid(Wall wall)
        {
            if (wall == null || wall.IsStackedWall)
            {
                return false;
            }

            if (wall.WallType != null && wall.WallType.Kind != WallKind.Basic)
            {
                return false;
            }

            return LocationUtils.GetLocationCurve(wall)?.Curve is Line;
        }

        /// <summary>
        /// The walls of <paramref name="walls"/> that can take the opening of a door or window of this document: valid
        /// walls parallel to it, other than the wall that hosts it.
        /// </summary>
        public static List<Wall> GetValidWallsForLocalWindow(List<Wall> walls, Element window)
        {
            if (walls == null || !(window is FamilyInstance instance))
            {
                return new List<Wall>();
            }

            ElementId hostId = instance.Host?.Id;
            return walls.Where(w => IsWallValid(w) && (hostId == null || w.Id != hostId) && IsParallel(w, instance.FacingOrientation)).ToList();
        }

        /// <summary>
        /// The walls of <paramref name="walls"/> that can take the opening of a door or window of the linked model
        /// <paramref name="linkInstance"/>: valid walls parallel to it whose location line is at most
        /// <paramref name="maxDistance"/> from the faces of the wall (half its thickness from its line) in plan;
        /// with <paramref name="onlyNearest"/>, only the nearest of them.
        /// </summary>
        public static List<Wall> GetValidWallsForLinkedWindow(List<Wall> walls, Instance linkInstance, Element window, double maxDistance, bool onlyNearest)
        {
            var result = new List<Wall>();
            XYZ point = LocationUtils.GetLocationPointPoint(window);
            if (walls == null || point == null || !(window is FamilyInstance instance))
            {
                return result;
            }

            Transform transform = linkInstance?.GetTransform();
            point = transform?.OfPoint(point) ?? point;
            XYZ facing = transform?.OfVector(instance.FacingOrientation) ?? instance.FacingOrientation;
            var distances = new List<Tuple<Wall, double>>();
            foreach (Wall wall in walls)
            {
                if (!IsWallValid(wall) || !IsParallel(wall, facing))
                {
                    continue;
                }

                XYZ projected = LocationUtils.GetLocationCurve(wall).Curve.Project(point)?.XYZPoint;
                double distance = HorizontalDistance(projected, point);
                if (distance <= maxDistance + wall.Width / 2 + PositionTolerance)
                {
                    distances.Add(Tuple.Create(wall, distance));
                }
            }

            if (onlyNearest)
            {
                return distances.OrderBy(d => d.Item2).Take(1).Select(d => d.Item1).ToList();
            }

            return distances.Select(d => d.Item1).ToList();
        }

        /// <summary>Takes out of <paramref name="elements"/> the doors and windows nested in another family.</summary>
        public static void FilterOutNestedWindows(List<Element> elements)
        {
            elements?.RemoveAll(e => e is FamilyInstance instance && instance.SuperComponent != null);
        }

        private static Parameter FindParameter(Element element, IEnumerable<BuiltInParameter> parameters)
        {
            return element == null ? null : parameters.Select(element.get_Parameter).FirstOrDefault(p => p != null);
        }

        private static double? ReadFirstPositive(Element element, IEnumerable<BuiltInParameter> parameters)
        {
            if (element == null)
            {
                return null;
            }

            foreach (BuiltInParameter builtInParameter in parameters)
            {
                Parameter parameter = element.get_Parameter(builtInParameter);
                if (parameter != null && parameter.HasValue && parameter.AsDouble() > SizeTolerance)
                {
                    return parameter.AsDouble();
                }
            }

            return null;
        }

        private static void SetAll(Element element, IEnumerable<BuiltInParameter> parameters, double value)
        {
            foreach (BuiltInParameter builtInParameter in parameters.Distinct())
            {
                Parameter parameter = element.get_Parameter(builtInParameter);
                if (parameter != null && !parameter.IsReadOnly)
                {
                    parameter.Set(value);
                }
            }
        }

        private static IEnumerable<FamilySymbol> GetSymbols(Family family, Document doc)
        {
            if (family == null)
            {
                return Enumerable.Empty<FamilySymbol>();
            }

            Document document = doc ?? family.Document;
            return family.GetFamilySymbolIds().Select(id => document.GetElement(id) as FamilySymbol).Where(s => s != null).ToList();
        }

        private static bool HasSize(Element element, double width, double height)
        {
            double elementWidth = 0, elementHeight = 0;
            if (element is FamilySymbol symbol)
            {
                GetDimensionsSymbolDimensions(symbol, ref elementWidth, ref elementHeight);
            }
            else
            {
                GetDimensions(element, ref elementWidth, ref elementHeight, element.Document, true);
            }

            return IsSameSize(elementWidth, elementHeight, width, height);
        }

        private static bool IsSameSize(double width, double height, double otherWidth, double otherHeight)
        {
            return width > SizeTolerance && height > SizeTolerance
                && DoubleUtilities.IsDoublesEqual(width, otherWidth, SizeTolerance)
                && DoubleUtilities.IsDoublesEqual(height, otherHeight, SizeTolerance);
        }

        private static bool IsHostedBy(Element element, Wall wall)
        {
            return element is FamilyInstance instance && instance.Host != null && instance.Host.Id == wall.Id;
        }

        private static bool IsParallel(Wall wall, XYZ facing)
        {
            XYZ orientation = wall.Orientation;
            if (orientation == null || facing == null)
            {
                return true;
            }

            XYZ horizontalFacing = new XYZ(facing.X, facing.Y, 0);
            if (horizontalFacing.IsZeroLength())
            {
                return true;
            }

            return Math.Abs(Math.Abs(orientation.Normalize().DotProduct(horizontalFacing.Normalize())) - 1) <= 1.0e-3;
        }

        private static double HorizontalDistance(XYZ first, XYZ second)
        {
            if (first == null || second == null)
            {
                return double.MaxValue;
            }

            return new XYZ(first.X - second.X, first.Y - second.Y, 0).GetLength();
        }

        /// <summary>True when the element is a structural opening this tool inserted: one kept in its document's structural-openings storage.</summary>
        public static bool IsStructuralOpening(this Element element)
        {
            if (element == null)
            {
                return false;
            }

            var pairs = FenteTia.CutOpening.Structural.Models.Collections.StructuralElementPairCollection.ReadElementPairCollectionForDocument(element.Document);
            return pairs != null && pairs.Any(p => p != null && string.Equals(p.GUID, element.UniqueId, StringComparison.OrdinalIgnoreCase));
        }
    }
}
