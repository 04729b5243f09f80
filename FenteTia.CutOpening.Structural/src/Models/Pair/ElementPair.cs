/*
 * Tracks an opening element in a Revit host together with the MEP element that cuts it, and
 * reconciles the two after the model changes. FindChanges and DefineChange compare what the pair
 * stored against the live elements: family and type, MEP system data, cut offsets, dimensions,
 * position, host and form. DefineChangeTypeByPriority folds those separate results into one
 * PairStateType. UpdatePair then either writes the live values back into the pair or, in undo
 * mode, pushes the stored values onto the opening element. Joined openings hold SubElementPairs,
 * whose cutting elements decide whether the opening is deleted or unjoined.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using XYZ = Autodesk.Revit.DB.XYZ;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    public partial class ElementPair : IPair, IEquatable<IPair>
    {
        private bool _isSelected;
        private OpeningType _openingStatus;
        private List<ElementChangeType> _changeTypes;
        public bool LockOpeningShape;
        /// <summary>
        /// Manual or Computed. In Manual mode CheckForCutOffset treats any nonzero offset parameter
        /// on the opening as a change, and undo in UpdatePair zeroes the stored offsets.
        /// </summary>
        public OpeningSizeType OpeningDimensionsType;
        /// <summary>
        /// Stored offsets that CheckForCutOffset compares against the opening's parameters;
        /// UpdatePair overwrites them with the parameter values when it accepts a change.
        /// </summary>
        public double CutOffset;
        public double DepthOffset;
        public double AdditionalTopCutOffset;
        public double AdditionalBottomCutOffset;
        /// <summary>
        /// Set by UpdatePair when dimensions change: the diameter and the height both take the
        /// recalculated height, and the width takes the recalculated width.
        /// </summary>
        public double OpeningDiameterConst;
        public double OpeningWidthConst;
        public double OpeningHeightConst;
        /// <summary>
        /// Backing field for InsertedPoint, the location that undo of a position change moves the
        /// opening back to; it is refreshed from the element after each accepted move.
        /// </summary>
        private XYZPoint _insertedPoint;
        /// <summary>
        /// Size of the cutting element; UpdatePair copies the new inner and outer values and DimOD
        /// into it.
        /// </summary>
        public DimensionsInfo Dimentions;
        /// <summary>
        /// Backing field for InsertedDimentions, which receives the opening width and height
        /// computed in UpdatePair.
        /// </summary>
        private DimensionsInfo _insertedDimentions;
        public XYZPoint WidthVector;
        public XYZPoint HeightVector;
        private MepCurveWHVectors _whV;
        private XYZ _currentLP = null;
        public string PairGuid;
        /// <summary>
        /// Host the opening sits in; UpdatePair replaces it when CheckHost reports a different host
        /// and then rewrites the host shared parameter.
        /// </summary>
        public HostElement HostElement;
        private List<CuttingElement> _cuttingElements = null;

        /// <summary>
        /// Backing field for oElement, the opening instance; when it is null, FindChanges reports
        /// Add and DefineChange reports Delete or Unjoin.
        /// </summary>
        private Element _oElement = null;
        /// <summary>
        /// Excluded from XML, so a deserialized pair starts with false.
        /// </summary>
        [XmlIgnore]
        public bool changedInSession = false;

        /// <summary>
        /// Backing list for SubElementPairs, the pairs a joined opening is built from; their
        /// cutting elements drive DefineIfUnjoinOrDeleteForJoinedOpening and the joined system data
        /// check.
        /// </summary>
        private List<ElementPair> _subPairs;
        private List<ElementPair> _subPairsFromXml;

        //old pair
        private ElementPair _originalPair;

        /// <summary>
        /// Parameter handles exist only at run time and are not written to XML.
        /// </summary>
        [XmlIgnore]
        public ParameterInfoBase MarkingParameter;
        [XmlIgnore]
        public ParameterInfoBase ElevationParameter;
        [XmlIgnore]
        public ParameterInfoBase ShapeParameter;

        private XYZPoint _calculatedInsertPoint;
        [XmlIgnore]
        public double Depth;
        [XmlIgnore]
        public JoineryData JoinerySettings;
        [XmlIgnore]
        public Outline OpeningOutlineForJoin;

        #region ExcludeProperty
        private ExcludeCategory _excludeCategory;
        private ExcludeReason _excludeReason;
        /// <summary>
        /// Level data exists only at run time and is not written to XML.
        /// </summary>
        [XmlIgnore] public string LevelName;
        [XmlIgnore] public double LevelElementElevetion;

        #endregion

        /// <summary>
        /// Brings the pair and its opening element back in line, one aspect at a time: MEP system
        /// data, family type and form, position, dimensions, cut offsets and host. With undo true
        /// most branches push the stored values back onto the opening; with undo false they copy
        /// the live values into the pair. Any exception is caught and dropped, and PairStateType is
        /// only reset to None on the last step, so a failure leaves it unchanged.
        /// </summary>
        private void UpdatePair(CoBimCoreManager cutDocumentManager, bool undo, bool showMessage)
        {
            try
            {
                ElementChangeType systemClassificationChange = ElementChangeType.None, systemNameChange = ElementChangeType.None,
                    systemTypeNameChange = ElementChangeType.None;
                // The last argument is !undo. On undo the system data is only compared; on update,
                // changed cutting elements get their system data and the opening's parameters
                // reassigned.
                CheckForMepSystemChange(ref systemClassificationChange, ref systemNameChange, ref systemTypeNameChange, !undo);

                // Compares the stored family and type string with the opening's current one.
                // Unlike DefineChange, an empty stored value also counts as a change here when it
                // differs from the current name.
                var familyAndTypeNameChange = (FamilyAndType != ElementInfoUtils.GetFamilyAndTypeName(oElement) ?
                    ElementChangeType.ChangedOpeningType :
                    ElementChangeType.None);

                //check form
                var newForm = CurrentElementForm;
                // A form change and a type change take the same path: on undo the old symbol is
                // restored, otherwise the current one is accepted.
                if (CheckForm(ref newForm) != ElementChangeType.None || familyAndTypeNameChange != ElementChangeType.None)
                {
                    if (undo)
                    {
                        var familyType = (FamilySymbol)null;
                        if (!string.IsNullOrWhiteSpace(FamilyAndType))
                        {
                            // FamilyAndType is split on a colon; split[0] is used as the family
                            // name and split[1] as the type name, both trimmed. Any other number
                            // of parts skips the lookup.
                            var split = FamilyAndType.Split(new string[] {":"}, StringSplitOptions.None);

                            if (split != null && split.Length == 2)
                            {
                                // Only generic model symbols in the opening's own document are
                                // searched.
                                var allSymbolse =
                                    CollectorUtils.GetFamilySymbolsOfCategory(oElement.Document,
                                        BuiltInCategory.OST_GenericModel);
                                // An empty symbol list leaves familyType null, so the form-based
                                // fallback below is used.
                                if (!allSymbolse.IsNullOrEmpty())
                                {
                                    familyType = CollectorUtils.GetFamilySymbolByNameAndFamilyName(split[1].Trim(),
                                        split[0].Trim(), allSymbolse);
                                }
                            }
                        }

                        // Fallback for a stored name that is empty, malformed or not found: a
                        // symbol is chosen from the current form in the project document.
                        if(familyType==null)
                            familyType = CutDocumentManager.GetOpeningSymbolByOpeningShape(cutDocumentManager.DocH.CurrentProjectDocument, CurrentElementForm);

                        if (familyType != null)
                        {
                            oElement.ChangeTypeId(familyType.Id);
                        }
                        else
                        {
                            // Without any symbol the update stops here, so position, dimensions,
                            // offsets and host are not touched and PairStateType is not reset. The
                            // warning appears only when showMessage is set and a stored name
                            // existed.
                            if (showMessage && !string.IsNullOrWhiteSpace(FamilyAndType))
                                MessageBoxUtilities.ShowMessage1(string.Format(CutOpeningMui.GetString("messageCouldNotFindPreviousFamilySymbol"), FamilyAndType), MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // Accepts the current type and form as the new stored state; both
                        // ElementForm and CurrentElementForm receive the form.
                        FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(oElement);
                        ElementForm = newForm;
                        CurrentElementForm = newForm;
                    }
                }

                //position
                var currentLocation = new XYZ();
                var currentLocationCurve = (Curve)null;
                // The third argument is true only when the pair was already flagged as moved,
                // either the opening or its cutting element. The new point and curve come back
                // through the ref arguments.
                var positionChange = CheckPosition(cutDocumentManager, ref currentLocation,
                    (PairStateType == ElementChangeType.ChangePosition ||
                     PairStateType == ElementChangeType.CuttingElementChangedPosition), ref currentLocationCurve);
                if (positionChange == ElementChangeType.ChangePosition)
                {
                    // Undo moves the opening back to InsertedPoint. Update moves it to the new
                    // location, takes the resulting point as the new InsertedPoint and stores the
                    // cutting element's new location line.
                    if (undo)
                    {
                        ((LocationPoint) oElement.Location).Point = InsertedPoint.GetXYZ();
                    }
                    else
                    {
                        ((LocationPoint) oElement.Location).Point = currentLocation;
                        // Moving by XYZ.Zero does not displace the element; the stored point is
                        // then read back from the element rather than copied from currentLocation.
                        ElementTransformUtils.MoveElement(oElement.Document, oElement.Id, XYZ.Zero);
                        InsertedPoint = new XYZPoint(((LocationPoint) oElement.Location).Point);
                        this.CuttingElement.LocationLine = new LinePoints(currentLocationCurve);
                    }
                }
                //change position when cutting element changed position
                if (!undo)
                {
                    // A moved cutting element is followed only in update mode; on undo the opening
                    // stays where it is for this case.
                    if (positionChange == ElementChangeType.CuttingElementChangedPosition)
                    {
                        ((LocationPoint) oElement.Location).Point = currentLocation;
                        ElementTransformUtils.MoveElement(oElement.Document, oElement.Id, XYZ.Zero);
                        InsertedPoint = new XYZPoint(((LocationPoint) oElement.Location).Point);
                        this.CuttingElement.LocationLine = new LinePoints(currentLocationCurve);

                    }
                }
                
                var newWidth = 0.0;
                var newHeigth = 0.0;
                var newInsulationThick = 0.0;
                DimensionsInfo newDimentions = null;
                // CheckDimenisons returns the new width, height, insulation thickness and cutting
                // element dimensions through its ref arguments.
                var dimentionsChange = CheckDimenisons(ref newWidth, ref newHeigth, ref newInsulationThick,
                    ref newDimentions);

                if (dimentionsChange != ElementChangeType.None)
                {
                    // Undo restores the stored opening size only for a plain ChangeDimension; any
                    // other dimension change kind falls through to the recalculation below, even
                    // on undo.
                    if (undo && dimentionsChange == ElementChangeType.ChangeDimension)
                    {
                        SetInsertedDimmensions();
                    }
                    else
                    {
                        // For walls the opening size is recalculated from where the cutting
                        // element's location line crosses the wall faces, and that crossing
                        // geometry is passed to GetWHRecalculated. Other hosts keep the width and
                        // height from CheckDimenisons.
                        if (HostElement.oElement is Wall)
                        {
                            var refs = new List<Autodesk.Revit.DB.Face>();
                            var lis = new List<XYZ>();
                            CommonOpening.FindIntersectionDataByPlanes(HostElement.oElement, ref refs,
                                cutDocumentManager.DocH.GetLocationCurveForCuttingElement(CuttingElement.oElement) as
                                    Line,
                                ref lis);
                            // The recalculation runs only when the line yields exactly two
                            // crossing points.
                            if (lis?.Count == 2)
                            {
                                var hostW = HostObjectUtilities.GetHostThickness(HostElement.oElement);
                                var distance = lis[0].DistanceTo(lis[1]);

                                // The distance between the two crossing points is split into a
                                // horizontal part, with Z dropped, and a vertical part, with X and
                                // Y dropped.
                                var pointProxection = new XYZ(lis[0].X, lis[0].Y, 0);
                                var otherPointProxection = new XYZ(lis[1].X, lis[1].Y, 0);
                                var distanceProxection = pointProxection.DistanceTo(otherPointProxection);

                                var forLevel = new XYZ(0, 0, lis[0].Z);
                                var forOtherLevel = new XYZ(0, 0, lis[1].Z);
                                var distanceLevel = forLevel.DistanceTo(forOtherLevel);
                                var hostWThick = 0.0;
                                // hostWThick is the run along the wall face. Example: a horizontal
                                // distance of 1.3 through a wall 0.5 thick gives sqrt(1.69 - 0.25)
                                // = 1.2. A perpendicular crossing, whose horizontal distance is
                                // within 0.001 of the thickness, leaves it at 0 and never takes a
                                // square root of a negative number.
                                if (distanceProxection - hostW > 0.001)
                                    hostWThick = Math.Sqrt(Math.Pow(distanceProxection, 2) - Math.Pow(hostW, 2));

                                // Half the cutting element's width and height are passed together
                                // with the along-face run, the vertical rise and the wall
                                // thickness; w and h come back as the opening size.
                                MepOpenings.BuisnessLogic.OpeningDimensionsAndForms.DimensionsAndShape.GetWHRecalculated(newDimentions.WidthOrInnerDiameter / 2,
                                    newDimentions.HeightOrOuterDiameter / 2, hostWThick, distanceLevel, hostW,
                                    out var w, out var h);
                                newWidth = w;
                                newHeigth = h;
                            }
                        }

                        OpeningDiameterConst = newHeigth;
                        OpeningHeightConst = newHeigth;
                        OpeningWidthConst = newWidth;
                        InsertedDimentions.HeightOrOuterDiameter = newHeigth;
                        InsertedDimentions.WidthOrInnerDiameter = newWidth;

                        // The insulation thickness is stored even when the block below is skipped.
                        CuttingElement.InsulationThickness = newInsulationThick;
                        // Copying the new cutting element sizes and switching to Computed needs
                        // both a live cutting element and a result from CheckDimenisons.
                        // SetInsertedDimmensions and SetCutOffset run only after the new values
                        // are in place.
                        if (CuttingElement.oElement != null && newDimentions != null)
                        {
                            Dimentions.HeightOrOuterDiameter = newDimentions.HeightOrOuterDiameter;
                            Dimentions.WidthOrInnerDiameter = newDimentions.WidthOrInnerDiameter;
                            Dimentions.DimOD = newDimentions.DimOD;
                            InsertedDimentions.DimOD = newDimentions.DimOD;
                            OpeningDimensionsType = OpeningSizeType.Computed;
                            SetInsertedDimmensions();
                            SetCutOffset();
                        }
                    }
                }

                //check for cut offset
                var newCutOffset = 0.0;
                var newCutAdditionalTopOffset = 0.0;
                var newCutAdditionalBottomOffset = 0.0;
                var newDepthOffset = 0.0;
                var cutOffsetChange = CheckForCutOffset(ref newCutOffset, ref newCutAdditionalTopOffset,
                    ref newCutAdditionalBottomOffset, ref newDepthOffset);
                if (cutOffsetChange != ElementChangeType.None)
                {
                    if (undo)
                    {
                        // Undo for a manual opening zeroes the offsets and runs SetOffsets while
                        // the type reads Computed, then restores Manual. A computed opening simply
                        // reapplies its stored offsets through SetOffsets.
                        if (OpeningDimensionsType == OpeningSizeType.Manual)
                        {
                            CutOffset = 0.0;
                            AdditionalTopCutOffset = 0.0;
                            AdditionalBottomCutOffset = 0.0;
                            OpeningDimensionsType = OpeningSizeType.Computed;
                            SetOffsets();
                            OpeningDimensionsType = OpeningSizeType.Manual;
                        }
                        else
                        {
                            SetOffsets();
                        }
                    }
                    else
                    {
                        // Accepting a parameter edit turns the opening back to Computed and stores
                        // the four values returned by CheckForCutOffset.
                        OpeningDimensionsType = OpeningSizeType.Computed;
                        CutOffset = newCutOffset;
                        AdditionalTopCutOffset = newCutAdditionalTopOffset;
                        AdditionalBottomCutOffset = newCutAdditionalBottomOffset;
                        DepthOffset = newDepthOffset;
                    }
                }

                //check host
                ElementInfoCS newHost = null;
                // A host change is applied in both modes: the pair takes the new host and rewrites
                // the host shared parameter.
                var newHostId = CheckHost(ref newHost);
                if (newHostId != ElementChangeType.None)
                {
                    HostElement = new HostElement(newHost.Element);
                    AssignHostSharedParameter();
                }

                // Ends with a zero move of the opening and marks the pair as settled.
                ElementTransformUtils.MoveElement(oElement.Document, oElement.Id, XYZ.Zero);
                PairStateType = ElementChangeType.None;
            }
            catch
            {
                //ignored
            }
        }


        /// <summary>
        /// Compares the stored system classification, system name and system type name of each
        /// cutting element with the values read from the live element. Each result comes back
        /// through its ref argument as None or the matching change kind. With update false the
        /// method only detects; with update true it also reassigns system data. A missing cutting
        /// element is not compared, so the refs keep their earlier values.
        /// </summary>
        private void CheckForMepSystemChange(ref ElementChangeType systemClassificationChange,
   ref ElementChangeType systemNameChange, ref ElementChangeType systemTypeNameChange, bool update)
        {
            // A joined opening checks its sub pairs. The refs are overwritten for each sub pair,
            // so after a full loop they describe the last sub pair that still had a live cutting
            // element.
            if (this.IsJoined)
            {
                bool refresh = false;
                foreach (var cutElementPair in SubElementPairs)
                {
                    if (cutElementPair.CuttingElement.oElement != null)
                    {
                        systemClassificationChange = (cutElementPair.CuttingElement.SystemClassification !=
                                                      MepSystemUtils.GetSystemClassification(
                                                          cutElementPair.CuttingElement.oElement))
                            ? ElementChangeType.ChangedSystemClassification
                            : ElementChangeType.None;

                        systemNameChange = (cutElementPair.CuttingElement.SystemName !=
                                            MepSystemUtils.GetSystemName(cutElementPair.CuttingElement.oElement))
                            ? ElementChangeType.ChangedSystemName
                            : ElementChangeType.None;

                        systemTypeNameChange = (cutElementPair.CuttingElement.SystemTypeName !=
                                                MepSystemUtils.GetSystemTypeName(cutElementPair.CuttingElement.oElement))
                            ? ElementChangeType.ChangedSystemType
                            : ElementChangeType.None;
                    }

                    // In detection mode the first sub pair with any difference ends the method,
                    // and the refs hold that sub pair's results.
                    if (update == false)
                    {
                        if (systemClassificationChange != ElementChangeType.None ||
                            systemNameChange != ElementChangeType.None ||
                            systemTypeNameChange != ElementChangeType.None)
                        {
                            return;
                        }
                    }


                    // In update mode each changed sub pair's cutting element gets its system data
                    // reassigned and the loop goes on, so every sub pair is refreshed.
                    if (update)
                    {
                        if (systemClassificationChange != ElementChangeType.None ||
                            systemNameChange != ElementChangeType.None ||
                            systemTypeNameChange != ElementChangeType.None)
                        {
                            refresh = true;
                            cutElementPair.CuttingElement.AssignMepSystemData();
                        }
                    }
                }

                // If any sub pair changed, the joined opening's system data is collected again
                // from all sub pairs and written to its parameters.
                if (refresh)
                {
                    ElementPairUtils.CollectMepSystemsData(this.SubElementPairs, this);
                    this.AssignMepSystemDataParameters();
                }
            }
            else
            {
                if (CuttingElement.oElement != null)
                {
                    systemClassificationChange = (CuttingElement.SystemClassification !=
                                                  MepSystemUtils.GetSystemClassification(CuttingElement.oElement))
                        ? ElementChangeType.ChangedSystemClassification
                        : ElementChangeType.None;

                    systemNameChange = (CuttingElement.SystemName !=
                                        MepSystemUtils.GetSystemName(CuttingElement.oElement))
                        ? ElementChangeType.ChangedSystemName
                        : ElementChangeType.None;

                    systemTypeNameChange = (CuttingElement.SystemTypeName !=
                                            MepSystemUtils.GetSystemTypeName(CuttingElement.oElement))
                        ? ElementChangeType.ChangedSystemType
                        : ElementChangeType.None;

                }
                // For a single pair, the cutting element's data is reassigned and then written to
                // the opening's system parameters.
                if (update)
                {
                    if (systemClassificationChange != ElementChangeType.None ||
                        systemNameChange != ElementChangeType.None ||
                        systemTypeNameChange != ElementChangeType.None)
                    {
                        CuttingElement.AssignMepSystemData();
                        AssignMepSystemDataParameters();
                    }
                }
            }
        }
        /// <summary>
        /// Sets PairStateType to Add when the pair has no opening element, otherwise to the result
        /// of DefineChange. A null docManager leaves the state untouched.
        /// </summary>
        public void FindChanges(CoBimCoreManager docManager, bool revision)
        {
            if (docManager != null)
            {
                if (oElement == null)
                {
                    PairStateType = ElementChangeType.Add;
                }
                else
                {
                    PairStateType = DefineChange(docManager, revision);
                }
            }
        }
        /// <summary>
        /// Works out a single change kind for this pair. With revision true, missing cutting
        /// elements are checked first: a joined opening can come back as Delete or Unjoin, and a
        /// single pair whose cutting element is gone gives Delete. A missing opening element gives
        /// the same outcomes whatever revision is. Otherwise every aspect is compared and
        /// DefineChangeTypeByPriority picks one; any exception yields None.
        /// </summary>
        public ElementChangeType DefineChange(CoBimCoreManager docManager, bool revision)
        {
            var changeType = ElementChangeType.None;
            try
            {
                if (oElement != null)
                {
                    if (revision)
                    {
                        if (IsJoined)
                        {
                            var elementChangeType = DefineIfUnjoinOrDeleteForJoinedOpening();
                            if (elementChangeType == ElementChangeType.Delete ||
                                elementChangeType == ElementChangeType.Unjoin)
                                return elementChangeType;
                        }
                        else if(CuttingElement.oElement == null)
                        {
                            return ElementChangeType.Delete;
                        }
                    }

                    // A stored name that is empty or whitespace never counts as a type change
                    // here.
                    var familyOrSymbolChange = (!string.IsNullOrWhiteSpace(FamilyAndType) &&
                                                FamilyAndType != ElementInfoUtils.GetFamilyAndTypeName(oElement)
                        ? ElementChangeType.ChangedOpeningType
                        : ElementChangeType.None);
                    
                    ElementChangeType systemClassificationChange = ElementChangeType.None, systemNameChange = ElementChangeType.None, systemTypeNameChange = ElementChangeType.None;
                    // Detection only: passing false leaves the cutting elements' system data and
                    // the opening's parameters unchanged.
                    this.CheckForMepSystemChange(ref systemClassificationChange, ref systemNameChange, ref systemTypeNameChange, false);
                    

                    double newCutOffset = 0, newCutAdditionalTopOffset = 0, newCutAdditionalBottomOffset = 0, newDepthOffset = 0;
                    var offsetChange = CheckForCutOffset(ref newCutOffset, ref newCutAdditionalTopOffset, ref newCutAdditionalBottomOffset, ref newDepthOffset);
                    var newWidth = 0.0;
                    var newHeigth = 0.0;
                    var newInsThick = 0.0;
                    DimensionsInfo newDimentions = null;
                    var dimmensChange = CheckDimenisons(ref newWidth, ref newHeigth, ref newInsThick,
                        ref newDimentions);
                    var curentLocation = new XYZ();
                    var currentLocationCurve = (Curve)null;
                    // Unlike UpdatePair, the position check here receives the revision flag as its
                    // third argument.
                    var positionChange =
                        CheckPosition(docManager, ref curentLocation, revision, ref currentLocationCurve);
                    ElementInfoCS newHost = null;
                    var hostChange = CheckHost(ref newHost);
                    
                    var formChange = ElementChangeType.None;
                    // Form is compared only for single pairs; joined openings skip this check.
                    if (IsJoined == false)
                    {
                        var newForm = CurrentElementForm;
                         formChange = CheckForm(ref newForm);
                    }
                    
                    if (familyOrSymbolChange != ElementChangeType.None ||
                        systemClassificationChange != ElementChangeType.None ||
                        systemNameChange != ElementChangeType.None ||
                        systemTypeNameChange != ElementChangeType.None ||
                        offsetChange != ElementChangeType.None ||
                        dimmensChange != ElementChangeType.None ||
                        positionChange != ElementChangeType.None ||
                        hostChange != ElementChangeType.None ||
                        formChange != ElementChangeType.None)
                    {
                        changeType = DefineChangeTypeByPriority(familyOrSymbolChange, systemClassificationChange,
                            systemNameChange, systemTypeNameChange, offsetChange, dimmensChange, positionChange, hostChange,
                            formChange);
                    }
                }
                else
                {
                    if(IsJoined)
                    {
                        var elementChangeType = DefineIfUnjoinOrDeleteForJoinedOpening();
                        if (elementChangeType == ElementChangeType.Delete ||
                            elementChangeType == ElementChangeType.Unjoin)
                            return elementChangeType;
                    }
                    else
                    {
                        return ElementChangeType.Delete;
                    }
                }
               
            }
            catch
            {
                //ignored
            }

            return changeType;
        }
        /// <summary>
        /// Decides what a joined opening becomes, based on its sub pairs' cutting elements: Delete
        /// when none is left, Unjoin when some are gone, and None when all still exist or the pair
        /// is not joined. On Unjoin, each sub pair is marked Delete if its cutting element is gone
        /// and Add otherwise.
        /// </summary>
        public ElementChangeType DefineIfUnjoinOrDeleteForJoinedOpening()
        {
            if (IsJoined)
            {
                // All returns true on an empty collection, so a joined opening without sub pairs
                // is reported as Delete.
                if (SubElementPairs.All(x => x.CuttingElement.oElement == null))
                    return ElementChangeType.Delete;

                if (SubElementPairs.Any(x => x.CuttingElement.oElement == null))
                {
                    foreach (var cutElementPair in SubElementPairs)
                    {
                        if (cutElementPair.CuttingElement.oElement == null)
                        {
                            cutElementPair.PairStateType = ElementChangeType.Delete;
                        }
                        else
                        {
                            cutElementPair.PairStateType = ElementChangeType.Add;
                        }
                    }

                    return ElementChangeType.Unjoin;
                }
                
            }

            return ElementChangeType.None;
        }

               


        #region static methods
        /// <summary>
        /// Reduces the per-aspect results to one, in this order: opening type, dimensions,
        /// position, host, form, cut offsets, system type name, system name, system classification.
        /// Examples: dimensions plus offsets gives the dimension value; position plus host gives
        /// the position value; a system name change alone gives ChangedSystemName; all None gives
        /// None.
        /// </summary>
        public static ElementChangeType DefineChangeTypeByPriority(
      ElementChangeType openingSymbolChange, ElementChangeType systemClassificationChange,
      ElementChangeType systemNameChange, ElementChangeType systemTypeNameChange,
      ElementChangeType offsetChange, ElementChangeType dimmensionChange,
      ElementChangeType positionChange, ElementChangeType hostChange,
      ElementChangeType formChange
  )

        {
            var typeChange = ElementChangeType.None;
            if (openingSymbolChange != ElementChangeType.None)
                typeChange = openingSymbolChange;
            if (typeChange == ElementChangeType.None)
            {
                    // A dimension change together with a position change collapses into
                    // ChangePositionSize.
                    if (dimmensionChange != ElementChangeType.None)
                    {
                        if (positionChange != ElementChangeType.None)
                        {
                            typeChange = ElementChangeType.ChangePositionSize;
                        }
                        else typeChange = dimmensionChange;
                    }

                    if (typeChange == ElementChangeType.None)
                    {
                        if (positionChange != ElementChangeType.None)
                        {
                            typeChange = positionChange;
                        }

                        if (typeChange == ElementChangeType.None)
                        {
                            if (hostChange != ElementChangeType.None)
                                typeChange = hostChange;
                            if (typeChange == ElementChangeType.None)
                            {
                                if (dimmensionChange != ElementChangeType.None)
                                    typeChange = dimmensionChange;
                                if (typeChange == ElementChangeType.None)
                                {
                                    if (formChange != ElementChangeType.None)
                                        typeChange = formChange;

                                    if (typeChange == ElementChangeType.None)
                                    {
                                        if (formChange != ElementChangeType.None)
                                            typeChange = formChange;
                                        if (typeChange == ElementChangeType.None)
                                        {
                                            if (offsetChange != ElementChangeType.None)
                                                typeChange = offsetChange;

                                            if (typeChange == ElementChangeType.None)
                                            {
                                                if (systemTypeNameChange != ElementChangeType.None)
                                                    typeChange = systemTypeNameChange;
                                                if (typeChange == ElementChangeType.None)
                                                {
                                                    if (systemNameChange != ElementChangeType.None)
                                                        typeChange = systemNameChange;
                                                    if (typeChange == ElementChangeType.None &&
                                                        systemClassificationChange != ElementChangeType.None)
                                                        typeChange = systemClassificationChange;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
            }

            return typeChange;
        }

        #endregion
        #region helpers methods

        /// <summary>
        /// Reads the opening's cut offset, additional top offset, additional bottom offset and
        /// depth offset parameters in that order, and returns ChangeCutOffset at the first one that
        /// counts as changed. Parameters after that one are not read, and their ref values stay as
        /// passed in. A missing or non-double parameter is skipped; a null opening or any exception
        /// gives None.
        /// </summary>
        public ElementChangeType CheckForCutOffset(ref double newCutOffset, ref double newCutAdditionalTopOffset,
            ref double newCutAdditionalBottomOffset, ref double newDepthOffset)
        {
            var changeType = ElementChangeType.None;
            try
            {
                if (oElement != null)
                {
                    // The parameter is looked up by its configured name through the multi-language
                    // helper.
                    var param = ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                        GlobalParametersOpenings.ParameterNameCutOffset);

                    //cut offset
                    if (param != null && param.StorageType == StorageType.Double)
                    {
                        // Example: a computed opening with a stored 0.1 and a parameter value of
                        // 0.1 shows no change. A manual opening with a parameter value of 0.1
                        // shows a change whatever the stored field holds.
                        newCutOffset = FenteTia.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(param);
                        if (!FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(CutOffset, newCutOffset) &&
                            OpeningDimensionsType != OpeningSizeType.Manual)
                        {
                            changeType = ElementChangeType.ChangeCutOffset;
                        }
                        else if (OpeningDimensionsType == OpeningSizeType.Manual &&
                                 !FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(0, newCutOffset))
                        {
                            changeType = ElementChangeType.ChangeCutOffset;
                        }
                    }

                    //top side
                    if (changeType == ElementChangeType.None)
                    {
                        param = ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                            GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
                        if (param != null && param.StorageType == StorageType.Double)
                        {
                            newCutAdditionalTopOffset =
                                FenteTia.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(param);
                            if (!FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(AdditionalTopCutOffset,
                                    newCutAdditionalTopOffset) && OpeningDimensionsType != OpeningSizeType.Manual)
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                            else if (OpeningDimensionsType == OpeningSizeType.Manual &&
                                     !FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(0, newCutAdditionalTopOffset))
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                        }
                    }

                    //bottom side
                    if (changeType == ElementChangeType.None)
                    {
                        param = ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                            GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
                        if (param != null && param.StorageType == StorageType.Double)
                        {
                            newCutAdditionalBottomOffset =
                                FenteTia.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(param);
                            if (!FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(AdditionalBottomCutOffset,
                                    newCutAdditionalBottomOffset) && OpeningDimensionsType != OpeningSizeType.Manual)
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                            else if (OpeningDimensionsType == OpeningSizeType.Manual &&
                                     !FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(0, newCutAdditionalBottomOffset))
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                        }
                    }

                    if (changeType == ElementChangeType.None)
                    {
                        param = ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                            GlobalParametersOpenings.ParameterNameDepthOffset);
                        if (param != null && param.StorageType == StorageType.Double)
                        {
                            newDepthOffset =
                                FenteTia.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(param);
                            // The depth offset follows the same two rules, with the conditions
                            // written in the opposite order.
                            if (OpeningDimensionsType != OpeningSizeType.Manual &&
                                !FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(DepthOffset, newDepthOffset))
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                            else if (OpeningDimensionsType == OpeningSizeType.Manual &&
                                     !FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(0, newDepthOffset))
                            {
                                changeType = ElementChangeType.ChangeCutOffset;
                            }
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }

            return changeType;
        }

        #endregion
    }
}
