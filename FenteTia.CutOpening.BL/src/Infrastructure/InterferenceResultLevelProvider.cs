/*
 * Picks the Revit level for an interference result according to the elevation system set on its
 * insert, caching each document's level list. Create wraps a DocumentContainer whose document is
 * used only by the ProjectPosition and fallback branches. GetLevel chooses a strategy per system,
 * and several branches fall back to GetLevelByElementInfoCS, which resolves a level name against
 * the cached levels of the insert's document. Any exception raised during a lookup is swallowed,
 * and the caller gets null.
 */
using System;
using System.Collections.Generic;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    public class InterferenceResultLevelProvider
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Level lists keyed by document, filled lazily by GetLevels and never cleared, so levels
        /// created after a document's first lookup are not seen by this instance.
        /// </summary>
        private Dictionary<Document, List<Level>> _allLevels = new Dictionary<Document, List<Level>>();

        private InterferenceResultLevelProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public static InterferenceResultLevelProvider Create(DocumentContainer docH)
        {
            return new InterferenceResultLevelProvider(docH);
        }

        /// <summary>
        /// Returns null when no strategy finds a level or when any call inside the try throws.
        /// </summary>
        public Level GetLevel(IInterferenceResult item)
        {
            Level result = null;
            try
            {
                if (item.Insert.ElevationInfo.ElevationSystem == CalculationSystem.BasePoint)
                {
                    // Prefers the level assigned to the insert or host, and measures elevation
                    // only when no such level resolves.
                    result = GetLevelByElementInfoCS(item);
                    if (result == null)
                    {
                        // Uses the minimum corner of the insert's model bounding box, transformed
                        // with the insert document's project location; an element without a
                        // bounding box throws here and GetLevel returns null.
                        var pP = item.Insert.E.get_BoundingBox(null).Min.TransformPointByProjectLocation(item.Insert.Doc);
                        List<Level> levels = GetLevels(item.Insert.Doc);
                        result = LevelUtils.GetLevelByElevation(pP.Z, true, true, ref levels);
                    }
                }

                else if (item.Insert.ElevationInfo.ElevationSystem == CalculationSystem.ObjectAbove)
                {
                    // The host's level-above parameter wins, then the level above the insert among
                    // the insert document's levels, then the assigned level.
                    result = LevelUtils.GetLevelAboveByBuiltInParameter(item.Host.E) ??
                             LevelUtils.GetLevelAbove(item.Insert.E, GetLevels(item.Insert.Doc));
                    if (result == null)
                    {
                        result = GetLevelByElementInfoCS(item);
                    }
                }
                else if (item.Insert.ElevationInfo.ElevationSystem == CalculationSystem.ProjectPosition)
                {
                    // The elevation is the project position at the origin of the container's
                    // document, but the candidate levels come from the insert's document.
                    result = LevelUtils.GetLevelByElevationOrNearest(LocationUtils.GetProjectPositionForPoint(_docH.Doc, new XYZ(0, 0, 0)).Elevation, true, _docH.Doc,
                                                                     GetLevels(item.Insert.Doc), false, false);
                }
                else
                {
                    // Any other elevation system resolves to the level at, or nearest to,
                    // elevation 0.
                    result = LevelUtils.GetLevelByElevationOrNearest(0,
                                                                     true, _docH.Doc, GetLevels(item.Insert.Doc), false, false);
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// The insert's own level object is returned directly when found; otherwise a level name
        /// from the host is looked up by name.
        /// </summary>
        public Level GetLevelByElementInfoCS(IInterferenceResult item)
        {
            Level level = null;
            string levelName = item.Insert.HasElement() ? LevelUtils.GetLevelName(item.Insert.E, out level) : null;
            // Once the insert yields no level object, a non-null host replaces the insert's name,
            // even when the host returns no name.
            if (level == null && item.Host.E != null)
            {
                levelName = LevelUtils.GetLevelName(item.Host.E, false);
            }

            if (level == null && !string.IsNullOrEmpty(levelName))
            {
                // When both elements give no usable name, level stays null.
                level = LevelUtils.GetLevelByName(item.Insert.Doc, levelName, GetLevels(item.Insert.Doc));
            }
            return level;
        }

        private List<Level> GetLevels(Document doc)
        {
            if (!_allLevels.ContainsKey(doc))
            {
                _allLevels[doc] = LevelUtils.GetAllLevels(doc);
            }

            return _allLevels[doc];
        }

    }
}
