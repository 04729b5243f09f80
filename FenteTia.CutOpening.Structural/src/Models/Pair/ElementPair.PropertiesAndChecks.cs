/*
 * ElementPair ties a cutting element to a host element and to the pair's own inserted element
 * (oElement), whose opening parameters for computed width, height, diameter and depth it reads. It
 * records what was inserted (point, dimensions, shape, change list) and exposes reporting views
 * built from the live Revit elements. Public members without XmlIgnore are the state the
 * XmlSerializer writes. Members marked XmlIgnore are runtime views over that state or over the
 * model. The Check methods compare the live model with the recorded values and return an
 * ElementChangeType, None when nothing differs or a step throws. They pass fresh values out
 * through their ref parameters so the caller can apply them afterwards.
 */
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.DimensionsInfoProviders;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    public partial class ElementPair : IPair, IEquatable<IPair>
    {
        /// <summary>
        /// Selection flag kept only for the current session; XmlIgnore keeps it out of the saved
        /// XML.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }
        /// <summary>
        /// Starts at -1 until an id is assigned, so a pair that was never given one still has a
        /// defined value.
        /// </summary>
        private long _id = -1;
        public string GUID { get; set; }
        public string MarkingValue = string.Empty;

        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        /// <summary>
        /// Elevation system and position default to Level and Bottom; ElevationCalculationCode
        /// turns them into a short code such as "LB".
        /// </summary>
        public CalculationSystem ElevationSystem = CalculationSystem.Level;
        public CalculationType ElevationPosition = CalculationType.Bottom;
        public OpeningType OpeningStatus
        {
            get
            {
                return _openingStatus;
            }
            set
            {
                _openingStatus = value;
            }
        }

        /// <summary>
        /// Lazily created so callers can add to it without a null check. This list is what gets
        /// serialized; PairStateType is a view over its first entry.
        /// </summary>
        public List<ElementChangeType> ChangeTypes {
            get {
           
                   if (_changeTypes == null)
                    {
                        _changeTypes = new List<ElementChangeType>();
                    }
                    return _changeTypes;
            }
            set => _changeTypes = value;
        }

        public string ProcessedByConfigName { get; set; }
        /// <summary>
        /// ElementForm and CurrentElementForm both start as rectangular; CheckDimenisons and
        /// CheckForm branch on CurrentElementForm to decide which parameters to read.
        /// </summary>
        public OpeningShape ElementForm = OpeningShape.Rectangual;
        public OpeningShape CurrentElementForm = OpeningShape.Rectangual;

        public XYZPoint InsertedPoint
        {
            get
            {
                return _insertedPoint;
            }
            set
            {
                _insertedPoint = value;
            }
        }
        /// <summary>
        /// Created on first read, so comparisons in CheckDimenisons against a pair loaded without
        /// dimensions see a fresh DimensionsInfo instead of null.
        /// </summary>
        public DimensionsInfo InsertedDimentions
        {
            get
            {
                if (_insertedDimentions == null)
                {
                    _insertedDimentions = new DimensionsInfo();
                }
                return _insertedDimentions;
            }
            set
            {
                _insertedDimentions = value;
            }
        }

        /// <summary>
        /// Built from WidthVector and HeightVector only when both are present. Otherwise null is
        /// returned and construction is tried again on the next read.
        /// </summary>
        [XmlIgnore]
        public MepCurveWHVectors WHV
        {
            get
            {
                if (_whV == null && WidthVector != null && HeightVector != null)
                {
                    _whV = new MepCurveWHVectors(WidthVector.XYZ, HeightVector.XYZ);
                }
                return _whV;
            }
            set
            {
                _whV = value;
            }
        }

        /// <summary>
        /// Read from the element once and then cached, so later moves of the element are not
        /// reflected until the setter replaces or clears the value.
        /// </summary>
        [XmlIgnore]
        public XYZ CurrentLP
        {
            get
            {
                if (_currentLP == null && oElement != null) {
                    _currentLP = LocationUtils.GetLocationPointPoint(oElement);
                }
                return _currentLP;
            }
            set
            {
                _currentLP = value;
            }
        }

        /// <summary>
        /// Sum of the computed depth and the depth offset parameters in Revit internal units, e.g.
        /// 0.5 + 0.1 gives 0.6; 0 when there is no element.
        /// </summary>
        [XmlIgnore]
        public double EntireDepth
        {
            get
            {
                double entireDepth = 0;

                if (oElement != null)
                {
                    entireDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameDepthComputed));
                    var depthOffset = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameDepthOffset);
                    entireDepth += ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(depthOffset);
                }

                return entireDepth;
            }
        }

        /// <summary>
        /// Serialized list of cutting elements; the CuttingElement property is a view over its
        /// first entry.
        /// </summary>
        public List<CuttingElement> CuttingElements
        {
            get
            {
                if (_cuttingElements == null)
                {
                    _cuttingElements = new List<CuttingElement>();
                }
                return _cuttingElements;
            }
            set
            {
                _cuttingElements = value;
            }
        }
        
        /// <summary>
        /// Returns the first cutting element, or null when the list is missing or empty. Setting it
        /// replaces the whole list with a one-item list, dropping any other entries.
        /// </summary>
        [XmlIgnore]
        public CuttingElement CuttingElement
        {
            get
            {


                if (CollectionUtils.IsNullOrEmptyIList(_cuttingElements))
                {
                    return null;
                }
                else
                {
                    return _cuttingElements[0];
                }
            }
            set
            {
                _cuttingElements = new List<CuttingElement>() { value };
            }
        }

        /// <summary>
        /// The getter reads Id inside a try. If that read throws, the cached reference is cleared
        /// so callers get null rather than an element they cannot use.
        /// </summary>
        [XmlIgnore]
        public Element oElement
        {
            get
            {

                try
                {
                    if (_oElement != null)
                    {
                        var check = _oElement.Id;
                    }
                }
                catch (Exception)
                {
                    _oElement = null;
                }
                return _oElement;


            }
            set
            {

                _oElement = value;
            }
        }

        /// <summary>
        /// Written as an XML attribute rather than a child element.
        /// </summary>
        [XmlAttribute]
        public string FamilyAndType { get; set; }

        /// <summary>
        /// True only for change kinds that need the opening updated. Add, None, Delete, Unjoin,
        /// NotFoundStructuralHost, CuttingElementChangedDimensions and
        /// CuttingElementChangedPosition yield false. Only the first entry of ChangeTypes is looked
        /// at.
        /// </summary>
        [XmlIgnore]
        public bool UpdateRequiredForOpening
        {
            get
            {
                return PairStateType == ElementChangeType.ChangeCutOffset ||
                       PairStateType == ElementChangeType.ChangeDimension ||
                       PairStateType == ElementChangeType.ChangedType ||
                       PairStateType == ElementChangeType.ChangeForm ||
                       PairStateType == ElementChangeType.ChangeHost ||
                       PairStateType == ElementChangeType.ChangeInsulationThickness ||
                       PairStateType == ElementChangeType.ChangePosition ||
                       PairStateType == ElementChangeType.ChangePositionSize ||
                       PairStateType == ElementChangeType.ChangePositionType ||
                       PairStateType == ElementChangeType.ChangedOpeningType ||
                       PairStateType == ElementChangeType.ChangedSystemClassification ||
                       PairStateType == ElementChangeType.ChangedSystemName ||
                       PairStateType == ElementChangeType.ChangedSystemType ||
                       PairStateType == ElementChangeType.ChangedServiceType ||
                       PairStateType == ElementChangeType.ChangeElevation ||
                       PairStateType == ElementChangeType.IdentityDataParameterValue;
            }
        }


        /// <summary>
        /// Serialized sub-pairs; a non-empty list makes the pair count as joined and switches
        /// CheckMepCurveIntersections to its per-sub-pair path.
        /// </summary>
        public List<ElementPair> SubElementPairs
        {
            get
            {
                return _subPairs;
            }
            set
            {
                _subPairs = value;
            }
        }
        /// <summary>
        /// Runtime-only list of sub-pairs, kept apart from the serialized SubElementPairs.
        /// </summary>
        [XmlIgnore]
        public List<ElementPair> SubElementPairsFromXml
        {
            get
            {
                return _subPairsFromXml;
            }
            set
            {
                _subPairsFromXml = value;
            }
        }
        [XmlIgnore]
        public ElementPair OriginalPair { get => _originalPair; set => _originalPair = value; }

        /// <summary>
        /// Read-only, so the XmlSerializer does not write it; it is derived from SubElementPairs
        /// each time.
        /// </summary>
        public bool IsJoined => (!CollectionUtils.IsNullOrEmptyIList(SubElementPairs));

        /// <summary>
        /// Primary change state of the pair, stored as the first entry of ChangeTypes.
        /// </summary>
        [XmlIgnore]
        public ElementChangeType PairStateType
        {
            get
            {
                if (CollectionUtils.IsNullOrEmptyIList(_changeTypes))
                {
                    // Reading the state has a side effect: a missing or empty list is replaced by
                    // one holding Add, so a pair with no recorded change reports Add.
                    _changeTypes = new List<ElementChangeType>() { ElementChangeType.Add };
                }
                return _changeTypes[0];
            }
            set
            {
                // Replaces the whole list, so any further change kinds recorded in ChangeTypes are
                // lost.
                _changeTypes = new List<ElementChangeType>() { value };
            }
        }

        /// <summary>
        /// False for Add and None. Because it reads PairStateType, it can seed the Add entry into
        /// an empty ChangeTypes list.
        /// </summary>
        [XmlIgnore]
        public bool AnyChange => (PairStateType != ElementChangeType.Add && PairStateType != ElementChangeType.None);

        /// <summary>
        /// Concatenates the system and position codes, e.g. Level + Bottom gives "LB" and
        /// LinkedDocumentLevel + Bottom gives "LAB".
        /// </summary>
        [XmlIgnore]
        public string ElevationCalculationCode
        {
            get { return ElevationSystemString + ElevationPositionString; }
        }
        [XmlIgnore]
        public string ElevationSystemString
        {
            get
            {
                // Without this branch LinkedDocumentLevel would also yield "L", the same code as
                // Level.
                if (ElevationSystem == CalculationSystem.LinkedDocumentLevel)
                    //level name shortened
                    return "LA";



                // Takes the upper-cased first letter of the enum member's name.
                return Enum.GetName(typeof(CalculationSystem), ElevationSystem).Substring(0, 1).ToUpper();
            }
        }

        [XmlIgnore]
        public string ElevationPositionString
        {
            get
            {
                return Enum.GetName(typeof(CalculationType), ElevationPosition).Substring(0, 1).ToUpper();
            }
        }

        [XmlIgnore]
        public XYZPoint CalculatedInsertPoint
        {
            get => _calculatedInsertPoint;
            set => _calculatedInsertPoint = value;
        }

        /// <summary>
        /// Outline of the element's bounding box; null when there is no element or when getting the
        /// box throws.
        /// </summary>
        [XmlIgnore]
        public Outline BBoxOutline
        {
            get
            {
                try
                {
                    if (oElement != null)
                    {
                        return BoundingBoxUtils.GetOutline(BoundingBoxUtils.GetBoundingBox(oElement));
                    }
                }
                catch
                {
                   
                        return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Fallback name used only when there is no cutting element or its category is None; set
        /// through CuttingElementCategoryName.
        /// </summary>
        private string _cuttingElementCategoryName = "";
        /// <summary>
        /// Order of preference: the live cutting element's category text, then the stored name,
        /// then the localized text for None.
        /// </summary>
        [XmlIgnore]
        public string CuttingElementCategoryName
        {
            get
            {
                if (CuttingElement != null && CuttingElement.ElementCategory != ElementCategory.None)
                {
                    return CuttingElement.ElementCategory.GetMultilanguageString();
                }
                else if (!string.IsNullOrWhiteSpace(_cuttingElementCategoryName))
                {
                    return _cuttingElementCategoryName;
                }
                return ElementCategory.None.GetMultilanguageString();
            }
            set
            {
                _cuttingElementCategoryName = value;
            }
        }

        /// <summary>
        /// A pair counts as included only when both the exclude category and the exclude reason are
        /// at their "not excluded" values.
        /// </summary>
        [XmlIgnore]
        public bool IsNotExcluded
        {
            get
            {
                return ExcludeCategory == ExcludeCategory.None && ExcludeReason == ExcludeReason.NotExcluded;
            }
        }
        [XmlIgnore]
        public ExcludeCategory ExcludeCategory
        {
            get => _excludeCategory;
            set => _excludeCategory = value;
        }
        [XmlIgnore]
        public ExcludeReason ExcludeReason
        {
            get => _excludeReason;
            set => _excludeReason = value;
        }
        [XmlIgnore]
        public string ExcludeReasonMui
        {
            get => ExcludeReason.GetMultilanguageString();

        }

        private string _htmlCutElementReportString = "";

        [XmlIgnore]
        public string HtmlCutElementReportString { get => _htmlCutElementReportString; set => _htmlCutElementReportString = value; }

        private string _htmlHostElementReportString = "";

        [XmlIgnore]
        public string HtmlHostElementReportString { get => _htmlHostElementReportString; set => _htmlHostElementReportString = value; }

        /// <summary>
        /// Shows the cutting element's built-in calculated size string; the localized empty caption
        /// when there is no cutting element or live element.
        /// </summary>
        [XmlIgnore]
        public string CuttingElementSize
        {
            get
            {
                if (CuttingElement != null)
                {
                    if (CuttingElement.oElement != null)
                    {
                        return
                            ParameterUtilsAc.GetParameterValueString(CuttingElement.oElement, BuiltInParameter.RBS_CALCULATED_SIZE);
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }

        [XmlIgnore]
        public string ExcludeErrorMessage { get; set; }

        /// <summary>
        /// Converts the stored insulation thickness from internal units to a display string using
        /// the cutting element's document units.
        /// </summary>
        [XmlIgnore]
        public string InsulationThicnessValue
        {
            get
            {
                if (CuttingElement != null)
                {
                    if (CuttingElement.oElement != null)
                    {
                        return MyUnit.ConvertLengthFromApiToVisibleStringValue(CuttingElement.InsulationThickness, CuttingElement.oElement.Document);
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }
        /// <summary>
        /// Prefers the live element's id, then the id stored on the cutting element, then the
        /// invalid id text when there is no cutting element.
        /// </summary>
        [XmlIgnore]
        public string CuttingElementId
        {
            get
            {
                if (CuttingElement != null)
                {
                    if (CuttingElement.oElement != null)
                    {
                        return CuttingElement.oElement.Id.IntOrLong().ToString();
                    }
                    return CuttingElement.Id.ToString();
                }
                return ElementId.InvalidElementId.ToString();
            }
        }
        /// <summary>
        /// Builds "Family : Type", e.g. "Duct : Standard", or just the type name when the family
        /// name is blank.
        /// </summary>
        [XmlIgnore]
        public string CuttingElementFamilyAndType
        {
            get
            {
                if (CuttingElement != null)
                {
                    if (CuttingElement.oElement != null)
                    {
                        string fandt = ElementInfoUtils.GetFamilyName(CuttingElement.oElement);
                        if (!string.IsNullOrWhiteSpace(fandt))
                        {
                            fandt = fandt + " : " + CuttingElement.oElement.Name;
                        }
                        else
                        {
                            fandt = CuttingElement.oElement.Name;
                        }
                        return fandt;
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }
        /// <summary>
        /// Same fallback order as CuttingElementId, applied to the host element.
        /// </summary>
        [XmlIgnore]
        public string HostElementId
        {
            get
            {
                if (HostElement != null)
                {
                    if (HostElement.oElement != null)
                    {
                        return HostElement.oElement.Id.IntOrLong().ToString();
                    }
                    return HostElement.Id.ToString();
                }
                return ElementId.InvalidElementId.ToString();
            }
        }
        [XmlIgnore]
        public string HostFamilyName
        {
            get
            {
                if (HostElement != null)
                {
                    if (HostElement.oElement != null)
                    {
                        return ElementInfoUtils.GetFamilyName(HostElement.oElement);
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }
        [XmlIgnore]
        public string HostTypeName
        {
            get
            {
                if (HostElement != null)
                {
                    if (HostElement.oElement != null)
                    {
                        return HostElement.oElement.Name;
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }
        /// <summary>
        /// Category name of the live host element, or the localized empty caption when there is no
        /// host or live element.
        /// </summary>
        [XmlIgnore]
        public string HostCategoryName
        {
            get
            {
                if (HostElement != null)
                {
                    if (HostElement.oElement != null)
                    {
                        return HostElement.oElement.Category.Name;
                    }
                }
                return CutOpeningMui.GetString("globalCaptionEmptyPlus");
            }
        }

        [XmlIgnore]
        public List<FenteTia.ElementExtentions.ParameterInfo> ParameterFromExportedOpeningsXml { get; set; }
        [XmlIgnore]
        public bool Revision { get; set; }

        /// <summary>
        /// Defaults to true and is not serialized.
        /// </summary>
        [XmlIgnore]
        public bool FullIntersect = true;

        /// <summary>
        /// Change state for the current session only; it starts at None and is kept apart from
        /// PairStateType.
        /// </summary>
        [XmlIgnore]
        public ElementChangeType PairStateTypeInSession = ElementChangeType.None;

        /// <summary>
        /// Checks the element's state and how its dimensions changed
        /// </summary>
        public ElementChangeType CheckDimenisons(ref double newWidthOrInnerDiameter, ref double newHeightOrOuterDiameter, ref double newInsulationThickness, ref DimensionsInfo newDimInfo)
        {
            // Stays None unless a check below finds a difference. Any exception is swallowed and
            // the value reached so far is returned.
            var result = ElementChangeType.None;

            try
            {
                if (this.oElement != null)
                {
                    // For rectangular openings, width and height are read only when the parameter
                    // exists and stores a double. Otherwise the caller's ref value stays and is
                    // still used in the comparison.
                    if (this.CurrentElementForm == OpeningShape.Rectangual)
                    {
                        var widthComputedProjectName =
                            ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameWidthComputed);
                        var heightComputedProjectName =
                            ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameHeightComputed);



                        if (widthComputedProjectName != null && widthComputedProjectName.StorageType == StorageType.Double)
                        {
                            newWidthOrInnerDiameter =
                                ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(widthComputedProjectName);
                        }
                        if (heightComputedProjectName != null && heightComputedProjectName.StorageType == StorageType.Double)
                        {
                            newHeightOrOuterDiameter =
                                ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(heightComputedProjectName);
                        }

                        // Either width or height differing from the inserted dimensions counts as
                        // a dimension change.
                        if (!(newWidthOrInnerDiameter.IsDoublesEqual(this.InsertedDimentions.WidthOrInnerDiameter)
                            && newHeightOrOuterDiameter.IsDoublesEqual(InsertedDimentions.HeightOrOuterDiameter)))
                        {

                            result = ElementChangeType.ChangeDimension;

                        }
                    }
                    else if (this.CurrentElementForm == OpeningShape.Circle)
                    {


                        // Circular openings compare only the diameter, and against the actual
                        // outer diameter instead of HeightOrOuterDiameter.
                        var diameterProjectName = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameDiameterComputed);
                        if (diameterProjectName != null && diameterProjectName.StorageType == StorageType.Double)
                        {
                            newHeightOrOuterDiameter = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(diameterProjectName);
                        }
     
                        if (!newHeightOrOuterDiameter.IsDoublesEqual(InsertedDimentions.ActualHeightOrOuterDiameter))
                        {
                            result = ElementChangeType.ChangeDimension;
                        }
                    }
                }
                // Insulation and cutting element sizes are checked only when the opening's own
                // dimensions did not change, so the first difference found wins.
                if (result == ElementChangeType.None)
                {
                    if (CuttingElement.oElement != null)
                    {
                        // Insulation thickness is read from the pair's element and compared with
                        // the thickness stored on the cutting element.
                        newInsulationThickness = oElement.GetInsullationThickness();
                        if (!newInsulationThickness.IsDoublesEqual(CuttingElement.InsulationThickness))
                        {
                            result = ElementChangeType.ChangeDimension;
                        }
                        else
                        {
                            // Fresh dimensions of the cutting element are compared with the stored
                            // Dimentions. A size difference alone gives
                            // CuttingElementChangedDimensions, which UpdateRequiredForOpening does
                            // not treat as needing an update.
                            newDimInfo = (new DimensionsInfoProvider(null)).GetDimmensions(CuttingElement);
                            if (!Dimentions.AreEqualBySizes(newDimInfo))
                            {
                                result = ElementChangeType.CuttingElementChangedDimensions;
                            }
                        }
                    }
                }

            }
            catch { }
            return result;
        }

        /// <summary>
        /// Compares the element's current location point with InsertedPoint. When revision is true,
        /// it also checks whether the cutting element's line through the host moved.
        /// </summary>
        public ElementChangeType CheckPosition(CoBimCoreManager docManager, ref XYZ newLocationPoint, bool revision, ref Curve newLocationCurve)
        {
            var result = ElementChangeType.None;
            try
            {


                if (this.oElement != null)
                {
                    // The current point is always passed back through newLocationPoint, even when
                    // nothing changed.
                    newLocationPoint = LocationUtils.GetLocationPointPoint(this.oElement);


                    if (!PointUtils.IsTwoPointsEqualByDoubleComparison(newLocationPoint, this.InsertedPoint.GetXYZ()))
                    {
                        result = ElementChangeType.ChangePosition;
                    }

                    // The intersection check runs even after ChangePosition was found, so it can
                    // still overwrite newLocationPoint and update sub-pair states. Its own result
                    // is used only when the point itself did not move.
                    if (revision)
                    {
                        var intersectionVariant = CheckMepCurveIntersections(docManager, ref newLocationPoint, ref newLocationCurve);
                        if (result == ElementChangeType.None)
                        {
                            result = intersectionVariant;
                        }
                    }

                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Unjoined pairs are compared directly. For joined pairs every live, non-deleted sub-pair
        /// is re-evaluated, and the result is Unjoin if any of them moved or is deleted.
        /// </summary>
        public ElementChangeType CheckMepCurveIntersections(CoBimCoreManager docManager, ref XYZ newLocationPoint, ref Curve newLocationCurve)
        {
            var result = ElementChangeType.None;
            try
            {
                if (IsJoined)
                {
                    // Each sub-pair shares the caller's newLocationPoint, so a later sub-pair can
                    // overwrite the point set by an earlier one. The per-sub-pair curve is
                    // discarded.
                    foreach (var pair in SubElementPairs)
                    {
                        if (pair != null)
                        {
                            if (pair.PairStateType != ElementChangeType.Delete)
                            {
                                Curve newLocation = null;

                                // Assigning PairStateType resets the sub-pair's ChangeTypes to
                                // this single result.
                                pair.PairStateType = CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(docManager, pair, ref newLocationPoint, ref newLocation);
                            }
                        }
                    }

                    // Sub-pairs already in Delete, skipped above, still trigger Unjoin here, as
                    // does a ChangePosition state left from earlier.
                    if (SubElementPairs.Any(x=>x.PairStateType== ElementChangeType.ChangePosition || x.PairStateType == ElementChangeType.Delete || x.PairStateType == ElementChangeType.CuttingElementChangedPosition))
                    {
                        return ElementChangeType.Unjoin;
                    }
                }
                else
                {
                    // A non-joined pair returns the comparison result directly, including its new
                    // point and curve.
                    return CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(docManager, this, ref newLocationPoint, ref newLocationCurve);
                }
            }
            catch { }
            return result;
        }


        /// <summary>
        /// Decides whether the cutting element's line still crosses the host where it did. It
        /// returns None (unchanged), CuttingElementChangedPosition (with new point and curve) or
        /// Delete.
        /// </summary>
        public ElementChangeType CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(CoBimCoreManager docManager, ElementPair elementPair, ref XYZ newLocationPoint, ref Curve newLocationCurve)
        {
            var result = ElementChangeType.None;
            try
            {

                // The line stored on the cutting element when the pair was recorded.
                var currentLocationCurve = elementPair.CuttingElement.LocationLine.GetGeometryLine();
  
                // The cutting element's current location curve. A curve that is not a Line becomes
                // null and leads to Delete below.
                var instLocationCurve = docManager.DocH.GetLocationCurveForCuttingElement(elementPair.CuttingElement.oElement) as Line;

                // Lines that coincide in either direction within 0.0001 mean the cutting element
                // did not move, so host intersections are skipped.
                if (instLocationCurve != null && currentLocationCurve != null &&
                    currentLocationCurve.AreEqualInAnyDirection(instLocationCurve, 0.0001)) //error calculated so high
                {
                    return result;
                }


                // Both the stored and the current line are intersected with the host's planes so
                // their crossing points can be compared.
                if (instLocationCurve != null && currentLocationCurve != null)
                {
                    List<XYZ> currentIntersections = new List<XYZ>();
                    CommonOpening.FindIntersectionDataByPlanes(docManager.DocH.UiApp,
                        elementPair.HostElement.oElement, currentLocationCurve, ref currentIntersections);

                    List<XYZ> instIntersections = new List<XYZ>();
                    CommonOpening.FindIntersectionDataByPlanes(docManager.DocH.UiApp,
                        elementPair.HostElement.oElement, instLocationCurve, ref instIntersections);

                    // If either line misses the host, both are lengthened by 1000 internal units
                    // at each end and intersected again. This catches lines that end short of the
                    // host.
                    if (currentIntersections.IsNullOrEmptyIList() || instIntersections.IsNullOrEmptyIList())
                    {
                        Line prolongCurrentLocationCurve = currentLocationCurve.LengthenLine(1000.0, 1000.0);
                        Line prolongInstLocationCurve = instLocationCurve.LengthenLine(1000.0, 1000.0);
                        currentIntersections = new List<XYZ>();
                        CommonOpening.FindIntersectionDataByPlanes(docManager.DocH.UiApp,
                            elementPair.HostElement.oElement, prolongCurrentLocationCurve, ref currentIntersections);

                        instIntersections = new List<XYZ>();
                        CommonOpening.FindIntersectionDataByPlanes(docManager.DocH.UiApp,
                            elementPair.HostElement.oElement, prolongInstLocationCurve, ref instIntersections);

                    }

                    // The mean of each set of intersections stands for where that line passes
                    // through the host.
                    if (!currentIntersections.IsNullOrEmptyIList() && !instIntersections.IsNullOrEmptyIList())
                    {
                        var currentIntersection = currentIntersections.GetMeanPoint();
                        var instIntersection = instIntersections.GetMeanPoint();
                        if (instIntersection != null && currentIntersection != null)
                        {
                            // A different crossing point alone is not enough. The change is
                            // reported only if the old crossing point no longer lies on the new
                            // line, so sliding along the same line is ignored.
                            if ((!instIntersection.EqualsXYZ(currentIntersection)))
                            {
                                if (!instLocationCurve.IsOnCurve(currentIntersection))
                                {
                                    newLocationPoint = instIntersection;

                                    newLocationCurve = instLocationCurve;

                                    result = ElementChangeType.CuttingElementChangedPosition;
                                }
                            }
                        }
                        else
                        {
                            result = ElementChangeType.Delete;
                        }
                    }
                    else
                    {
                        // With no intersections even after lengthening, the pair is deleted unless
                        // the InsertedPoint of this pair, not of elementPair, still lies on the
                        // new line.
                        if (!instLocationCurve.IsOnCurve(InsertedPoint.GetXYZ()))
                        {
                            result = ElementChangeType.Delete;
                        }
                    }
                }
                else
                {
                    // A missing stored or current line means the pair can no longer be checked and
                    // is marked for deletion.
                    result = ElementChangeType.Delete;
                }


            }
            catch { }
            return result;
        }

        /// <summary>
        /// Skipped for hosts in a linked document. Returns ChangeHost when the host found now has a
        /// different UniqueId, and NotFoundStructuralHost when no host is found and the stored one
        /// is gone.
        /// </summary>
        public ElementChangeType CheckHost(ref ElementInfoCS newHostData)
        {
            var result = ElementChangeType.None;
            try
            {
                // newHostData is filled for the caller whenever this branch runs, whether or not
                // the host changed.
                if (this.oElement != null && HostElement.DocInfo.LinkDocInst == null)
                {
                    newHostData = ElementInfoCS.GetHostData(this.oElement);
                    if (newHostData != null &&
                        newHostData.HostElement != null)
                    {
                        if (this.HostElement != null)
                        {

                            if (this.HostElement.GUID != newHostData.HostElement.UniqueId)
                            {
                                result = ElementChangeType.ChangeHost;
                            }
                        }
                    }
                    else
                    {
                        // When no new host is found but the stored host element is still alive,
                        // the result stays None.
                        if (this.HostElement == null || this.HostElement.oElement == null)
                        {
                            result = ElementChangeType.NotFoundStructuralHost;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Switches the shape when the parameters for the current shape are missing, and returns
        /// the new shape through openingShape. It does not check that the other shape's parameters
        /// exist.
        /// </summary>
        public ElementChangeType CheckForm(ref OpeningShape openingShape)
        {
            var result = ElementChangeType.None;
            try
            {
                if (oElement != null)
                {
                    if (this.CurrentElementForm == OpeningShape.Rectangual)
                    {
                        var wc = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameWidthComputed);
                        var hc = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameHeightComputed);
                        // A missing width or height parameter on a rectangular opening is taken to
                        // mean the element is now circular.
                        if (wc == null || hc == null)
                        {
                            openingShape = OpeningShape.Circle;
                            result = ElementChangeType.ChangeForm;
                        }
                    }
                    else if (this.CurrentElementForm == OpeningShape.Circle)
                    {

                        var hc = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameDiameterComputed);
                        // A missing diameter parameter on a circular opening is taken to mean the
                        // element is now rectangular.
                        if (hc == null)
                        {
                            openingShape = OpeningShape.Rectangual;
                            result = ElementChangeType.ChangeForm;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Every pair gets a new GUID string. The two-element constructor copies it onto its
        /// cutting and host elements to link them to this pair.
        /// </summary>
        public ElementPair()
        {
            PairGuid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Setting CuttingElement creates a one-item CuttingElements list.
        /// </summary>
        public ElementPair(Element pipe, Element host) : this()
        {
            this.CuttingElement = new CuttingElement(pipe);
            this.CuttingElement.PairGuid = this.PairGuid;
            this.HostElement = new HostElement(host);
            this.HostElement.PairGuid = this.PairGuid;
            try
            {
                // Records the host's id at creation; failures are ignored, leaving OriginalId at
                // whatever HostElement gave it.
                this.HostElement.OriginalId = host.Id.IntOrLong();
            }
            catch 
            {
            }
        }
    }
}
