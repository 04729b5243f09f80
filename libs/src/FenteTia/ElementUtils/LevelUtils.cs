using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Finding an element's level and levels by elevation or name.</summary>
    public static class LevelUtils
    {
        /// <summary>The levels of the document, lowest first.</summary>
        public static List<Level> GetAllLevels(this Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();

        /// <summary>The element's level: its own, or that of the "Reference Level"/"Schedule Level" parameter; null when none.</summary>
        public static Level GetLevel(this Element element)
        {
            if (element == null)
            {
                return null;
            }

            if (element.Document.GetElement(element.LevelId) is Level own)
            {
                return own;
            }

            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_START_LEVEL_PARAM, BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM, BuiltInParameter.FAMILY_LEVEL_PARAM })
            {
                if (element.Document.GetElement(element.get_Parameter(p)?.AsElementId()) is Level level)
                {
                    return level;
                }
            }

            return null;
        }

        /// <summary>The level to place an instance on in <paramref name="host"/>: the host's level.</summary>
        public static Level Level(Element host) => GetLevel(host);

        /// <summary>
        /// The level for an elevation: with <paramref name="below"/> the highest level at or below it, otherwise the
        /// lowest at or above it. When there is none and <paramref name="nearest"/> is set, the level nearest to it.
        /// </summary>
        public static Level GetLevelByElevation(this double elevation, bool below, Document document, bool nearest = false)
        {
            List<Level> levels = document.GetAllLevels();
            return GetLevelByElevation(elevation, below, nearest, ref levels);
        }

        /// <summary>As the other overload, among <paramref name="levels"/>.</summary>
        public static Level GetLevelByElevation(double elevation, bool below, bool nearest, ref List<Level> levels)
        {
            const double tolerance = 1e-6;
            List<Level> list = levels ?? new List<Level>();
            Level result = below
                ? list.Where(l => l.Elevation <= elevation + tolerance).OrderByDescending(l => l.Elevation).FirstOrDefault()
                : list.Where(l => l.Elevation >= elevation - tolerance).OrderBy(l => l.Elevation).FirstOrDefault();
            if (result == null && nearest)
            {
                result = list.OrderBy(l => Math.Abs(l.Elevation - elevation)).FirstOrDefault();
            }

            return result;
        }

        /// <summary>
        /// As <see cref="GetLevelByElevation(double, bool, Document, bool)"/> with the nearest level as fallback, among
        /// <paramref name="levels"/> or else among the document's.
        /// </summary>
        /// <summary>
        /// As the other overload, among <paramref name="levels"/>; with <paramref name="exactOnly"/> only a level at the
        /// elevation is taken (no nearest one), with <paramref name="above"/> the nearest above is preferred.
        /// </summary>
        public static Level GetLevelByElevationOrNearest(this double elevation, bool below, Document document, List<Level> levels, bool exactOnly, bool above)
        {
            List<Level> list = levels ?? document.GetAllLevels();
            return GetLevelByElevation(elevation, below && !above, !exactOnly, ref list);
        }

        public static Level GetLevelByElevationOrNearest(this double elevation, bool below, Document document, List<Level> levels = null)
        {
            List<Level> list = levels ?? document.GetAllLevels();
            return GetLevelByElevation(elevation, below, true, ref list);
        }

        /// <summary>The level a host reaches up to: a wall's top constraint; null for other elements or an unconnected top.</summary>
        public static Level GetLevelAboveByBuiltInParameter(this Element host) =>
            host?.Document.GetElement(host.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE)?.AsElementId()) as Level;

        /// <summary>
        /// The lowest level above the element: above its own level, or, without one, above the bottom of its bounding box;
        /// among <paramref name="levels"/> or else among the document's. Null when none is higher.
        /// </summary>
        public static Level GetLevelAbove(this Element element, List<Level> levels = null)
        {
            if (element == null)
            {
                return null;
            }

            double? from = GetLevel(element)?.Elevation ?? element.get_BoundingBox(null)?.Min.Z;
            if (from == null)
            {
                return null;
            }

            return (levels ?? element.Document.GetAllLevels()).Where(l => l.Elevation > from.Value + 1e-6).OrderBy(l => l.Elevation).FirstOrDefault();
        }

        public static Level GetLevelByName(Document document, string name) => GetLevelByName(document, name, null);

        /// <summary>The level of that name, among <paramref name="levels"/> or else among the document's.</summary>
        public static Level GetLevelByName(Document document, string name, List<Level> levels) =>
            (levels ?? document.GetAllLevels()).FirstOrDefault(l => l.Name == name);

        /// <summary>The name of the element's level; with <paramref name="withElevation"/> followed by its elevation. Empty when none.</summary>
        /// <summary>The name of the element's level (its host's when it has none), the level itself in <paramref name="level"/>.</summary>
        public static string GetLevelName(Element element, out Level level)
        {
            level = null;
            return GetLevelName(element, ref level, false, true);
        }

        public static string GetLevelName(Element element, bool withElevation)
        {
            Level level = null;
            return GetLevelName(element, ref level, withElevation, false);
        }

        /// <summary>
        /// The name of the element's level, the level itself in <paramref name="level"/>. With
        /// <paramref name="hostLevel"/> an element without a level of its own gives its host's. Empty when none.
        /// </summary>
        public static string GetLevelName(Element element, ref Level level, bool withElevation, bool hostLevel)
        {
            level = GetLevel(element);
            if (level == null && hostLevel)
            {
                level = GetLevel(HostUtils.GetHost(element));
            }

            if (level == null)
            {
                return string.Empty;
            }

            return withElevation ? $"{level.Name} ({level.Elevation.ToString(System.Globalization.CultureInfo.InvariantCulture)})" : level.Name;
        }
    }
}
