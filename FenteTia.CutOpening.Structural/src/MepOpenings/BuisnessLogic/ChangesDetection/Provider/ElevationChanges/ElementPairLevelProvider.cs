/*
 * Works out which Revit Level an opening pair is measured from, choosing the rule from the pair's
 * ElevationSystem. The rules are a level read from the element or host by name, a level above the
 * host, the level at the project-position elevation, or the level at elevation zero. The instance
 * Provide keeps each document's level list for reuse, while the static
 * GetOpeningLevelByElevationConfig follows the same branches but loads levels per call or passes
 * none. Both share GetLevelByElementInfoCS, and both catch every exception and return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.Comparers;
using FenteTia.Geometry;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges
{
    public class ElementPairLevelProvider
    {
        private CoBimCoreManager _docH;
        /// <summary>
        /// Level lists per document, keyed through DocumentComparision; an entry is added the first
        /// time a document is seen and this class never refreshes or removes it.
        /// </summary>
        private Dictionary<Document, List<Level>> _allLevels;
        public ElementPairLevelProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _allLevels = new Dictionary<Document, List<Level>>(new DocumentComparision());
        }
        public Level Provide(Structural.Models.Pair.ElementPair pair)
        {
            Level level = null;
            try
            {
                // Lazily loads the element document's levels once, so later pairs from the same
                // document reuse the list.
                if (! _allLevels.ContainsKey(pair.oElement.Document))
                {
                    _allLevels[pair.oElement.Document] = pair.oElement.Document.GetAllLevels();
                }

                // InstanceLevel tries the element's or host's named level first and only then
                // falls back to elevation matching.
                if (pair.ElevationSystem == CalculationSystem.InstanceLevel)
                {
                    level = GetLevelByElementInfoCS(pair, _allLevels[pair.oElement.Document]);
                    if (level == null)
                    {
                        // get_BoundingBox(null) returns null for elements without geometry, so
                        // .Min throws; the catch below then makes Provide return null.
                        var point = Geometry.TransformUtils.TransformPointByProjectLocation(
                            pair.oElement.get_BoundingBox(null).Min, pair.oElement.Document);
                        // The list is copied to a local because a dictionary indexer cannot be
                        // passed by ref.
                        var allLevels = _allLevels[pair.oElement.Document];
                        level = LevelUtils.GetLevelByElevation(point.Z, true, true, ref allLevels);
                    }
                }

                else if (pair.ElevationSystem == CalculationSystem.LevelAboveHostLevel)
                {
                    // The host's built-in level-above parameter wins; the element's own
                    // level-above search over the cached levels is used only when that returns
                    // null.
                    level = pair.HostElement.oElement.GetLevelAboveByBuiltInParameter() ??
                            pair.oElement.GetLevelAbove(_allLevels[pair.oElement.Document]);
                    if (level == null)
                    {
                        level = GetLevelByElementInfoCS(pair, _allLevels[pair.oElement.Document]);
                    }
                }

                else if (pair.ElevationSystem == CalculationSystem.Project)
                {
                    // The elevation comes from the project position at the internal origin of the
                    // active document (_docH.DocH.Doc), while the candidate levels come from the
                    // element's document.
                    level =
                        LocationUtils.GetProjectPositionForPoint(_docH.DocH.Doc, new XYZ(0, 0, 0)).Elevation
                            .GetLevelByElevationOrNearest(true, _docH.DocH.Doc, _allLevels[pair.oElement.Document]);
                }

                else
                {
                    // Any other ElevationSystem value resolves against elevation zero.
                    level = 0d.GetLevelByElevationOrNearest(true, _docH.DocH.Doc, _allLevels[pair.oElement.Document]);
                }
            }
            catch (Exception ex)
            {
          
            }

            return level;
        }

        /// <summary>
        /// Same branching as Provide but without the cache: levels come from the element's document
        /// on demand, or from doc for the project and zero-elevation cases.
        /// </summary>
        public static Level GetOpeningLevelByElevationConfig(Structural.Models.Pair.ElementPair pair,Document doc)
        {
            Level level = null;
            try
            {
       
                if (pair.ElevationSystem == CalculationSystem.InstanceLevel)
                {
                    // Null is passed so the name lookup gets no preloaded level list.
                    level = GetLevelByElementInfoCS(pair, null);
                    if (level == null)
                    {
                        var point = Geometry.TransformUtils.TransformPointByProjectLocation(
                            pair.oElement.get_BoundingBox(null).Min, pair.oElement.Document);
                        var allLevels = pair.oElement.Document.GetAllLevels();
                        level = LevelUtils.GetLevelByElevation(point.Z, true, true, ref allLevels);
                    }
                }

                else if (pair.ElevationSystem == CalculationSystem.LevelAboveHostLevel)
                {
                    level = pair.HostElement.oElement.GetLevelAboveByBuiltInParameter() ??
                            pair.oElement.GetLevelAbove();
                    if (level == null)
                    {
                        level = GetLevelByElementInfoCS(pair, null);
                    }
                }

                else if (pair.ElevationSystem == CalculationSystem.Project)
                {
                    level =
                        LocationUtils.GetProjectPositionForPoint(doc, new XYZ(0, 0, 0)).Elevation
                            .GetLevelByElevationOrNearest(true, doc);
                }

                else
                {
                    level = 0d.GetLevelByElevationOrNearest(true, doc);
                }
            }
            catch (Exception ex)
            {
          
            }

            return level;
        }
        /// <summary>
        /// Needs pair.HostElement to be non-null, since it reads HostElement.oElement without a
        /// null check; neither caller checks, and their catch blocks absorb the exception.
        /// </summary>
        public static Level GetLevelByElementInfoCS(Structural.Models.Pair.ElementPair pair, List<Level> allLevels)
        {
            Level level = null;
            // This overload can set level directly through ref; when it does, both later steps are
            // skipped.
            string levelInfo = LevelUtils.GetLevelName(pair.oElement, ref level, false, true);

            if (level == null && pair.HostElement.oElement != null)
            {
                // The host's level name replaces the element's, even when the host yields an empty
                // name, which then skips the name lookup below.
                levelInfo = LevelUtils.GetLevelName(pair.HostElement.oElement, false);
            }
            if (level == null && !string.IsNullOrEmpty(levelInfo))
            {
                // The name is looked up in the opening element's document, also when it came from
                // a host.
                level = LevelUtils.GetLevelByName(pair.oElement.Document, levelInfo, allLevels);
            }

            return level;
        }
    }
}
