using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models
{
    /// <summary>
    /// The result of an insertion calculation, which the dimension providers read later.
    /// </summary>
    public class OpeningInsertionData : IOpeningInsertionData
    {
        public IHostDatumInfo HostDatum { get; set; }




        // We use this to determine if insertie excluded on is detetremined position
        public Enums.ExcludeCategory InsertionStatusCategory { get; set; }



        //0 if not excluded
        public Enums.ExcludeReason InsertionStatus { get; set; }

        //face in which opening will be created
        public Face InsertionFace { get; set; }
        //face in which OPPOSITE opening will be created
        // this property is needed for "point" openings
        public Face InsertionOppositeFace { get; set; }
        
        //reference, that was calculated when intersection was calculated
        public Reference InsertionReference { get; set; }

        //point of intersection of location line of the element with host object = insertion point
        public XYZ IntersectionPoint { get; set; }
        //Opposite point
        public XYZ IntersectionOppositePoint { get; set; }


        //vector of width on host 
        public XYZ WVonHost { get; set; }
        
        //vector of Height on host
        public XYZ HVonHost { get; set; }
        
        
        //normal vector of the InsertionFace
        public XYZ InsertionPointNormal { get; set; }

        /// <summary>
        /// This point is where the opening is placed; it can differ from IntersectionPoint, see the
        /// provider.
        /// </summary>
        public XYZ InsertionPoint { get; set; }
        public XYZ InsertionPointNearest { get; set; }

        /// <summary>
        /// Status alone is not enough, since a calculation can end without a reference or point.
        /// </summary>
        public bool IsValid()
        {
            return
                InsertionStatus == Enums.ExcludeReason.NotExcluded &&
                InsertionReference!=null &&
                IntersectionPoint!=null;
        }

        // true if Intersection is Full, false if Intersection is partial (duct is contained in host)
        public bool FullIntersection { get; set; } = true;



        /// <summary>
        /// Free-form extras. The key "HostThickness" is read as a double by
        /// DimAndShapeGeneralProvider.
        /// </summary>
        public Dictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();
    }
}
