/*
 * Produces size information for fitting elements by reusing the point-based result of its
 * AdditionalRule. Construct keeps that result only when it is a PointBasedCutterSizeInformation.
 * It then moves its point to the fitting's location point when one exists, marks the dimensions as
 * coming from the cutting element's bounding box, and sets placement to Bounds.
 */
using System;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules
{
    public class FittingGeometryParsingRule : ICutterDimensionsRule
    {
        private string _uid = "83A41DFC-46B4-4DAE-B54E-EAFD0CD6B7D2";
        private IExecutor<Action> _taskExecutor;
        private MasterElementParsingController _masterElementParser;
        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public MasterElementParsingController MasterElementParser
        {
            get { return _masterElementParser; }
            set { _masterElementParser = value; }
        }

        public void ClearCache()
        {
            
        }

        public ICutterSizeInformation Construct(IInterferenceResult item)
        {
            
            try
            {
                // Any other result type, or null, makes the cast give null and leads to the
                // invalid return. The object is changed in place, not copied.
                var information = AdditionalRule.Construct(item) as PointBasedCutterSizeInformation;
                if (information != null)
                {
                    // Keeps the additional rule's point when the element has no location point.
                    information.Lp = item.Cutter.E.GetLocationPointPoint() ?? information.Lp;

                    // If Dimensions is null this throws, and the exception is logged below.
                    information.Dimensions.Source = DimensionsSource.BoundingBoxOfCuttingElement;
                    information.Placement = PlacementType.Bounds;
                    return information;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(),e,item);
            }
          
            return new InvalidCutterSizeInformation();
        }

        public bool Predicate(IInterferenceResult pair)
        {
            if (pair.Cutter.E.IsFittingCo())
            {
                return true;
            }

            return false;

        }

        public ICutterDimensionsRule AdditionalRule { get; set; }
    }
}
