/*
 * Groups the placement data for a joined opening in one mutable object: the insertion geometry and
 * host face, the host element with its document info, the combined boundary, and the per-opening
 * boundaries with their element pairs.
 */
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.Models;
using InsertElements = FenteTia.Revit.Extentions.InsertElements.InsertElements;
using System.Collections.Generic;


namespace FenteTia.CutOpening.Structural.DTOs
{
    public class JoinOpeningInsertionData
    {
        public FamilySymbol FS { get; set; }
        public XYZ Point { get; set; }
        public XYZ N { get; set; }
        public Level L { get; set; }

        public Reference FaceReference { get; set; }
        public Face F { get; set; }

        public Plane InsertionPlane { get; set; }
        public IBimElement Host { get; set; }
        public BoundaryPoints Boundary { get; set; } 
        /// <summary>
        /// Starts as an empty list so callers can add to it directly, whereas Pairs starts null.
        /// </summary>
        public List<OpeningBoundaryPoints> OpeningsBoundaryPoints { get; set; } = new List<OpeningBoundaryPoints>();
        public List<ElementPair> Pairs { get; set; }
        /// <summary>
        /// Only code in the same assembly can set this.
        /// </summary>
        public InsertElements.MepCurveWHVectors WHVectors { get; internal set; }

        public DocumentInfo HostDocInfo { get; set; }
    }
}
