/*
 * Implements ICutsPrecollector without collecting anything, handing back the stored Cuts list,
 * which starts empty.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;

using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.CollectionExtensions;
using FenteTia.Repository;
using FenteTia.BimCore;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace FenteTia.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class CutsPrecollectorEmpty : ICutsPrecollector
    {
        /// <summary>
        /// пустая реализация коллекции срезов
        /// </summary>
        public List<CutInfo> Cuts { get; set; } = new List<CutInfo>();

        /// <summary>
        /// Both arguments are ignored, so the result never depends on the element or its faces.
        /// </summary>
        public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur )
        {
            // Returns the list instance itself, so anything a caller adds to it appears in later
            // calls.
            return Cuts;
        }
    }
}
