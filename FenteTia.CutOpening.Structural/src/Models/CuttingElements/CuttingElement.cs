/*
 * Describes an element that cuts through a host as an XML-serializable record: its category,
 * location lines, fitting data, MEP system values, profile shape and parameter lists. The
 * constructors read these from a Revit Element, taking the profile shape and system data only for
 * elements outside the structural opening categories. The document-info constructor also records
 * the link instance id. The BID grouping methods copy values by parameter name between
 * BidGroupingParameters and an ElementInfoCS, in both directions. LC turns the stored LocationLine
 * into a Curve on demand; LC, CurrentLocationLine, Revision and FittingGeometryInfo are marked
 * XmlIgnore.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.FittingsInfoProviders;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;

using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;

using FenteTia.Revit.Extentions.BIDGUI;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using FenteTia.Revit.Extentions.MEP.Common;
using FenteTia.ElementUtils;
using FenteTia.MepUtils;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using BidDataBidGroupingConstants = FenteTia.Revit.Extentions.BIDGUI.BidDataTableBuilder.BidDataBidGroupingConstants;


namespace FenteTia.CutOpening.Structural.Models.CuttingElements
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read a CombinedCuttingElement wherever a
    /// CuttingElement is declared.
    /// </summary>
    [XmlInclude(typeof(CombinedCuttingElement))]
    public class CuttingElement : HostElement
    {
        /// <summary>
        /// Filled from the element by the Element constructor and left null by the parameterless
        /// one.
        /// </summary>
        public CategoryInfo Category;
        /// <summary>
        /// Serializable point form of the element's location; ExtractLocationLine sets it and LC
        /// builds the Curve from it.
        /// </summary>
        public LinePoints LocationLine;
        public LinePoints LocationLineInHost;
        public LinePoints LocationLineFitting;
        public DimensionsInfo FittingDimentions;
        public HermiteSplineLine HermiteSpline;

        /// <summary>
        /// Cache for LC. It is filled once from LocationLine and is not rebuilt when LocationLine
        /// later changes, unless it is cleared through the LC setter.
        /// </summary>
        private Curve _lc;

        /// <summary>
        /// Common MEP Element Type, undependend from host
        /// </summary>
        #region Common MEP Element Type, undependend from host

        public string IfcGuid { get; set; }
        public bool IsIFCElement { get; set; }
        public InsertElementData IFCElementData { get; set; }

        /// <summary>
        /// Unique Id of Local reference location Point
        /// </summary>
        public XYZPoint FittingLp { get; set; }

        [XmlIgnore]
        public Curve LC
        {
            get
            {
                // While the element is marked as revised, a set CurrentLocationLine takes
                // precedence over the cached curve and is not cached itself.
                if (Revision && CurrentLocationLine != null)
                {
                    return CurrentLocationLine;
                }

                // With no LocationLine and nothing assigned through the setter, LC stays null.
                if (_lc == null && LocationLine != null)
                {
                    _lc = LocationLine.GetGeometryLine();
                }

                return _lc;
            }
            // Assigning null clears the cache, so the next read rebuilds the curve from
            // LocationLine.
            set => _lc = value;
        }
        public ElementCategory ElementCategory { get; set; }

        public string SystemClassification { get; set; }

        public string SystemTypeName { get; set; }

        public string SystemTypeUID { get; set; }

        public string SystemName { get; set; }

        public string ServiceType { get; set; }

        public double InsulationThickness { get; set; }

        /// <summary>
        /// Profile Type
        /// </summary>
        public CuttingElementType Type { get; set; }

        /// <summary>
        /// Dimentions
        /// </summary>
        public DimensionsInfo Dimensions { get; set; }

        /// <summary>
        /// Addtitional Geometry data for dampers and hangers and openings
        /// </summary>
        [XmlIgnore]
        public FittingGeometryInfo FittingGeometryInfo { get; set; }

        /// <summary>
        /// Descimal Profile Shape number
        /// </summary>
        public int ProfileShape = -1;

        /// <summary>
        /// Mark as Modified
        /// </summary>
        [XmlIgnore]
        public bool Revision { get; set; }

        /// <summary>
        /// Current LocationLine
        /// </summary>
        [XmlIgnore]
        public Curve CurrentLocationLine { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires. It leaves every member at its
        /// default, with ProfileShape at -1.
        /// </summary>
        public CuttingElement()
        {
        }

        public CuttingElement(Element el) : base(el)
        {
            // Set before the category check, so elements in the structural opening categories keep
            // -1 as their shape.
            ProfileShape = -1;
            Category = new CategoryInfo(el);

            var hashIds = GlobalParametersOpenings.StructuralOpeningCategories;

            // A null element or category gives -1 as the lookup key, so such an element is treated
            // as outside the opening categories unless that set contains -1.
            if (!hashIds.Contains(el?.Category?.Id.IntOrLong() ?? -1))
            {
                ProfileShape = (int)HangersManager.GetShape(el, false);

                // System data is read only for the same non-opening elements; for the others the
                // system fields stay null.
                AssignMepSystemData();
            }
        }

        /// <summary>
        /// Runs the Element constructor first, then records the source document. For a linked
        /// document it also records the link instance's UniqueId; otherwise LinkedDocInstancesGUID
        /// keeps its inherited value.
        /// </summary>
        public CuttingElement(Element el, DocumentInfo pipeDocument) : this(el)
        {
            DocInfo = pipeDocument;

            if (pipeDocument?.LinkDocInst != null)
            {
                LinkedDocInstancesGUID = pipeDocument.LinkDocInst.UniqueId;
            }
        }
        #endregion

        #region BID Grouping parameter info

        public void CollectBidGroupingParameters(ElementInfoCS elementInfo)
        {
            // Replaces any earlier list, with the common parameters first and then the mechanical
            // ones, so a name present in both lists is filled in both entries.
            BidGroupingParameters = BidDataBidGroupingConstants.GetBidGroupingCommonParameterInfos();
            BidGroupingParameters.AddRange(BidDataBidGroupingConstants.GetBidGroupingMechanicalParameterInfos());

            // Values are matched by exact, case-sensitive name; entries with any other name keep
            // whatever value the constants gave them.
            foreach (var param in BidGroupingParameters)
            {
                if (param.Name == "Mark")
                {
                    param.Value = elementInfo.Mark;
                }
                else if (param.Name == "Type Mark")
                {
                    param.Value = elementInfo.TypeMark;
                }
                else if (param.Name == "Document")
                {
                    param.Value = elementInfo.Document;
                }
                else if (param.Name == "Id")
                {
                    // Id is stored as text here and turned back into a number by
                    // AssignBidGroupingParametersForElementInfoCS.
                    param.Value = elementInfo.Id.ToString();
                }
                else if (param.Name == "Category")
                {
                    param.Value = elementInfo.Category;
                }
                else if (param.Name == "Phase")
                {
                    param.Value = elementInfo.Phase;
                }
                else if (param.Name == "Family")
                {
                    param.Value = elementInfo.Family;
                }
                else if (param.Name == "Type")
                {
                    param.Value = elementInfo.Type;
                }
                else if (param.Name == "Level")
                {
                    param.Value = elementInfo.Level;
                }
                else if(param.Name== "System Name")
                {
                    param.Value = elementInfo.SystemName;
                }
                else if (param.Name == "System Type")
                {
                    param.Value = elementInfo.SystemType;
                }
                else if (param.Name == "Space Name")
                {
                    param.Value = elementInfo.SpaceName;
                }
                else if (param.Name == "Space Number")
                {
                    param.Value = elementInfo.SpaceNumber;
                }
                else if (param.Name == "Zone Name")
                {
                    param.Value = elementInfo.ZoneName;
                }
            }
        }

        public void CollectAdditionalParametersWhichStartWith()
        {
            // Any exception ends collection silently and may leave ParametersForCopy partly
            // filled.
            try
            {
                // Reads the parameters of the model-properties group whose names start with "##"
                // from the inherited oElement.
                var parameters = ParameterUtilsAc.GetParametersInGroupWhichStartWith(oElement, GroupTypeId.AdskModelProperties, "##");

                if (!parameters.IsNullOrEmptyIList())
                {
                    // The list is replaced only when such parameters exist; otherwise
                    // ParametersForCopy keeps its previous content.
                    ParametersForCopy = new List<ParameterInfo>();

                    foreach (var parameter in parameters)
                    {
                        var parameterInfo = new ParameterInfo(parameter, true);
                        // Parameters with blank or whitespace-only values are dropped.
                        if (parameterInfo != null && !string.IsNullOrWhiteSpace(parameterInfo.Value))
                        {
                            ParametersForCopy.Add(parameterInfo);
                        }
                    }
                }
            }
            catch { }
        }

        public void AssignBidGroupingParametersForElementInfoCS(ElementInfoCS elementInfo)
        {
            // With no grouping parameters, elementInfo is left unchanged.
            if (!BidGroupingParameters.IsNullOrEmpty())
            {
                foreach (var param in BidGroupingParameters)
                {
                    if (param.Name == "Mark")
                    {
                        elementInfo.Mark = param.Value;
                    }
                    else if (param.Name == "Type Mark")
                    {
                        elementInfo.TypeMark = param.Value;
                    }
                    else if (param.Name == "Document")
                    {
                        elementInfo.Document = param.Value;
                    }
                    else if (param.Name == "Id")
                    {
                        int value = -1;

                        // A value such as "1234" sets Id to 1234. An empty or non-numeric value
                        // such as "abc" falls back to this element's own Id.
                        if (int.TryParse(param.Value, out value))
                        {
                            elementInfo.Id = value;
                        }
                        else
                        {
                            elementInfo.Id = Id;
                        }
                    }
                    else if (param.Name == "Category")
                    {
                        elementInfo.Category = param.Value;
                    }
                    else if (param.Name == "Phase")
                    {
                        elementInfo.Phase = param.Value;
                    }
                    else if (param.Name == "Family")
                    {
                        elementInfo.Family = param.Value;
                    }
                    else if (param.Name == "Type")
                    {
                        elementInfo.Type = param.Value;
                    }
                    else if (param.Name == "Level")
                    {
                        elementInfo.Level = param.Value;
                    }
                    else if (param.Name == "System Name")
                    {
                        elementInfo.SystemName = param.Value;
                    }
                    else if (param.Name == "System Type")
                    {
                        elementInfo.SystemType = param.Value;
                    }
                    else if (param.Name == "Space Name")
                    {
                        elementInfo.SpaceName = param.Value;
                    }
                    else if (param.Name == "Space Number")
                    {
                        elementInfo.SpaceNumber = param.Value;
                    }
                    else if (param.Name == "Zone Name")
                    {
                        elementInfo.ZoneName = param.Value;
                    }
                }
            }
        }

        public List<ParameterInfo> ExportParameters;

        /// <summary>
        /// Filled by CollectAdditionalParametersWhichStartWith with the non-blank "##" parameters.
        /// </summary>
        public List<ParameterInfo> ParametersForCopy;

        /// <summary>
        /// Filled by CollectBidGroupingParameters and read back by
        /// AssignBidGroupingParametersForElementInfoCS.
        /// </summary>
        public List<ParameterInfo> BidGroupingParameters;

        #endregion

        #region Methods

        /// <summary>
        /// Checks if Element has valid built-in Width and Height parameters with values
        /// </summary>
        /// <returns></returns>
        public bool HasWHParams()
        {
            var result = false;

            if (oElement != null)
            {
                // Returns false without an element; otherwise the check is delegated to
                // StructuralOpeningUtils.
                result = StructuralOpeningUtils.HasValidBuiltinWidthAndHeigthParametersWithValuesCheck(oElement);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the location  line of the Pipe Fitting
        /// </summary>
        public void ExtractLocationLine()
        {
            try
            {
                // LocationLine changes only when a line is found; a null result or an exception
                // keeps the previous value. LC keeps any curve it already cached.
                Line sbLine = LocationUtils.GetLocationCurveLine(oElement);

                //It could be not a Start>End Line!
                if (sbLine != null)
                {
                    LocationLine = new LinePoints(sbLine);
                }
            }
            catch { }
        }

        /// <summary>
        /// Assign MEP data
        /// </summary>
        public void AssignMepSystemData()
        {
            if (oElement != null)
            {
                // Classification, name and service type are overwritten on every call. The type
                // name and UniqueId are set only when a system type is found, so values from an
                // earlier call can remain.
                SystemClassification = MepSystemUtils.GetSystemClassification(oElement);
                SystemName = MepSystemUtils.GetSystemName(oElement);
                var systemType = MepSystemUtils.GetSystemType(oElement);
                if (systemType != null)
                {
                    SystemTypeName = systemType.Name;
                    SystemTypeUID = systemType.UniqueId;
                }
                ServiceType = MepSystemUtils.GetServiceType(oElement);
            }
        }

        public override int GetHashCode()
        {
            // The hash is built from four identifiers joined with hyphens, and null parts become
            // empty text. Changing any of them after the element is stored in a hash set changes
            // its hash.
            return $"{GUID}-{IfcGuid}-{RvtFileName}-{LinkedDocInstancesGUID}".GetHashCode();
        }
        #endregion
    }
}
