/*
 * Computes size information for an MEP curve that cuts through a host, such as a pipe or cable
 * tray. Predicate selects pairs whose cutter is an MEP curve. Construct takes the cutter's
 * connectors, derives its width and height direction vectors and reads its diameters or sizes. It
 * packs these with the location curve and bounding outline into centered curve-based size
 * information. Missing connector data or an exception gives an InvalidCutterSizeInformation
 * instead of null.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules
{
    /// <summary>
    /// Парсинг для размеров инженерных элементов
    /// </summary>
    public class MepCurveGeometryParsingRule : ICutterDimensionsRule
    {
        private IExecutor<Action> _taskExecutor;
        private MasterElementParsingController _masterElementParser;

        /// <summary>
        /// Fixed identifier of this rule, exposed and replaceable through Uid.
        /// </summary>
        private string _uid = "0AACE9AA-1941-467A-B350-6718E5B385B7";

        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public MasterElementParsingController MasterElementParser
        {
            get
            {
                return _masterElementParser;
            }
            set
            {
                _masterElementParser = value;
            }
        }

        public ICutterDimensionsRule AdditionalRule { get; set; }

        public ICutterSizeInformation Construct(IInterferenceResult item)
        {
            try
            {
                // Relies on Predicate having admitted only MEP curve cutters before Construct is
                // called.
                var connectors = (item.Cutter.E as MEPCurve).GetConnectors();
                // A null or empty connector list leaves no way to size the cutter.
                if (connectors is not { Count: > 0 })
                    return new InvalidCutterSizeInformation();
                //
                var whVectors = CalculateWhVectors(item.Cutter.E, connectors);
                // CalculateWhVectors returns null only when both its connector-based path and its
                // fallback fail or throw.
                if (whVectors == null)
                    return new InvalidCutterSizeInformation();
                //
                var res = new CurveBasedCutterSizeInformation
                {
                    Lc = item.Cutter.E.GetLocationCurveCurve(),
                    Placement = PlacementType.Centered,
                    BoundingOutline = BoundingBoxUtils.GetOutline(item.Cutter.E),
                    Dimensions = GetDimensions(item.Cutter),
                    Vectors = whVectors.GetSizeVectors()
                };
                //
                return res;
            }
            catch (Exception ex)
            {
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }

            return new InvalidCutterSizeInformation();
        }

        /// <summary>
        /// Only the cutter is checked; the host and insert are not inspected.
        /// </summary>
        public bool Predicate(IInterferenceResult pair)
        {
            return pair.Cutter.E.IsMepCurveCo();
        }

        /// <summary>
        /// Takes width and height vectors from the connector whose local Z axis lies along the
        /// curve axis, falling back to an element-level helper; returns null if both fail.
        /// </summary>
        private MepCurveWHVectors CalculateWhVectors(Element e, List<Connector> connectors)
        {
            MepCurveWHVectors res = null;
            try
            {
                // Connectors with ids 0 and 1 are treated as the two ends that define the curve
                // axis.
                var c0 = connectors.Find(x => x.Id == 0);
                var c1 = connectors.Find(x => x.Id == 1);
                if (c0 != null && c1 != null)
                {
                    var dir = c0.Origin.GetVectorOfCurveByToPositiveDirection(c1.Origin);
                    // Any connector, not only 0 or 1, whose BasisZ matches the axis within a
                    // tolerance of 0.0001 is taken; if none faces that way, the fallback below
                    // runs.
                    var c = connectors.Find(x => dir.IsVectorsEqual(x.CoordinateSystem.BasisZ, 0.0001));
                    if (c != null)
                    {
                        // The connector's X and Y axes are both negated to give the width and
                        // height vectors; the axis and the connector are kept on the result too.
                        res = new MepCurveWHVectors(c.CoordinateSystem.BasisX.Negate(), c.CoordinateSystem.BasisY.Negate());
                        res.BasisVector = dir;
                        res.Connector = c;
                    }
                }
                // Fallback when either end connector is missing or no connector faces along the
                // axis.
                if (res == null)
                    res = e.GetMepCurveWHVectorsByPositiveDirection();
            }
            catch (Exception ex)
            {
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, e);
            }

            return res;
        }

        /// <summary>
        /// Returns null when the element is missing, when no size can be read, or on error;
        /// Construct passes it on as Dimensions unchanged.
        /// </summary>
        public DimensionsInfo GetDimensions(IBimElement cuttingElement)
        {
            DimensionsInfo res = null;
            try
            {
                if(cuttingElement?.E is not null)
                {
                    double? od = null;
                    double? id = null;
                    double? o = null;
                    // Pipes read two built-in parameters by numeric id; other curves use the outer
                    // diameter helper.
                    if (cuttingElement.E.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                    {
                        od = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1140225)) as double?;
                        o = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1140238)) as double?;
                    }
                    else
                    {
                        od = cuttingElement.E.GetPipeOuterDiameter(false);
                    }
                    // The inner diameter is read for every curve type, before the non-round branch
                    // may overwrite it.
                    id = cuttingElement.E.GetPipeInnerDiameter();
                    //
                    if(!od.HasValue)
                    {
                        od = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1114102)) as double?;
                        id = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1114101)) as double?;
                        // When neither of the first pair of parameters exists, cable trays get a
                        // second pair.
                        if(!od.HasValue && !id.HasValue && cuttingElement.E is CableTray)
                        {
                            od = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1140121)) as double?;
                            id = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1140122)) as double?;
                        }
                        // A result is made only when all three values exist, or for a cable tray
                        // when the third is missing (thickness 0); otherwise res stays null.
                        var t = cuttingElement.E.GetParameterValue((BuiltInParameter)(-1114118)) as double?;
                        //
                        if (od.HasValue && id.HasValue && t.HasValue)
                            res = new DimensionsInfo(od, id, t, DimensionsSource.Parsed);
                        else if (od.HasValue && id.HasValue && cuttingElement.E is CableTray)
                            res = new DimensionsInfo(od, id, 0, DimensionsSource.Parsed);
                    }
                    else
                    {
                        // Round case: thickness is half the diameter difference, so od 0.5 and id
                        // 0.4 give 0.05. Without an inner diameter, id becomes 0 and thickness
                        // stays 0 rather than od/2; Math.Abs keeps it non-negative.
                        double thickness = 0;
                        if (id.HasValue)
                            thickness = ((double)od - (double)id) / 2;
                        else
                            id = 0;
                        //
                        res = new DimensionsInfo(od, id, Math.Abs(thickness), DimensionsSource.Parsed);
                        // For pipes with the second parameter present, its value replaces DimOD
                        // after construction, while thickness stays based on the first outer
                        // value.
                        if (o.HasValue)
                        {
                            res.DimOD = (double)o;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged and the method returns null.
                Logger.WriteLine(ex);
            }
            //
            return res;
        }

        /// <summary>
        /// This rule keeps no cache, so there is nothing to clear.
        /// </summary>
        public void ClearCache()
        {
        }
    }
}
