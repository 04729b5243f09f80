/*
 * Detects how a placed damper (oElement) has changed relative to its two connected MEP curves and
 * its structural host, and applies the matching updates. FindDamperChanges hands off to
 * DefineDamperChange, which runs the connection, type, position and size checks in that order.
 * Each check either ends the run by writing a terminal PairStateType or adds a change to
 * ChangeTypes. UpdateType, UpdateDamperSize and UpdatePosition each work inside a Revit
 * SubTransaction, so an outer Transaction must already be open. On success each removes its own
 * change from ChangeTypes and sets PairStateType to None once the list is empty; on failure each
 * rolls back and marks the pair invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.MepUtils;
using InsertElements = FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Revit.Extentions.MEP.Common;
using FenteTia.Revit.Extentions.MEP.DuctAccesories;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
public partial class ElementPair : IPair, IEquatable<IPair>
{
/// <summary>
/// Both sides receive this pair's PairGuid so they can be traced back to it; a failure while
/// reading the host id is swallowed and leaves OriginalId at its default.
/// </summary>
public ElementPair(Element pipe, IBimElement host) : this()
{
CuttingElement = new CuttingElement(pipe);
CuttingElement.PairGuid = PairGuid;
HostElement = new HostElement(host.E, new DocumentInfo(host.Doc, host.DocInst));
HostElement.PairGuid = PairGuid;
try
{
HostElement.OriginalId = host.E.Id.IntOrLong();
}
catch
{
}
}

/// <summary>
/// Variant that takes explicit document info for each side and also lets ElementPairUtils flag
/// whether the host is an IFC element.
/// </summary>
public ElementPair(Element pipe, DocumentInfo pipeDocument, Element host, DocumentInfo hostDocument) : this()
{
CuttingElement = new CuttingElement(pipe, pipeDocument);
CuttingElement.PairGuid = PairGuid;
HostElement = new HostElement(host, hostDocument);
HostElement.PairGuid = PairGuid;
ElementPairUtils.SetIsIfcElement(this);
try
{
HostElement.OriginalId = host.Id.IntOrLong();
}
catch
{
}
}

/// <summary>
/// Only the cutting side is set here; HostElement keeps whatever the parameterless constructor gave
/// it.
/// </summary>
public ElementPair(Element pipe) : this()
{
CuttingElement = new CuttingElement(pipe);
CuttingElement.PairGuid = PairGuid;
}

/// <summary>
/// Id -1 and an empty GUID mark that the pair no longer refers to a placed opening element.
/// </summary>
public void ResetOpening()
{
oElement = null;
GUID = "";
Id = -1;
}

public override bool Equals(object obj) => Equals(obj as IPair);

/// <summary>
/// Equality rests only on PairGuid through GetHashCode, so pairs with the same PairGuid are equal
/// whatever elements they hold; a null other gives false because null?.GetHashCode() is null.
/// </summary>
public bool Equals(IPair other) => GetHashCode() == other?.GetHashCode();

public override int GetHashCode() => PairGuid.GetHashCode();

#region DimpersUpdate

/// <summary>
/// A null manager returns without touching any state, while a missing damper element marks the pair
/// Delete.
/// </summary>
public void FindDamperChanges(CoBimCoreManager docManager, MappingInfo mappingConfig)
{
if (docManager == null)
{
return;
}

if (oElement == null)
{
PairStateType = ElementChangeType.Delete;
}
else
{
DefineDamperChange(docManager, mappingConfig);
}
}

/// <summary>
/// Any exception thrown by a check that does not catch it ends the run as Delete; checks that
/// return a terminal state stop the remaining checks.
/// </summary>
public void DefineDamperChange(CoBimCoreManager docManager, MappingInfo mappingConfig)
{
try
{
if (oElement != null)
{
// The damper must have exactly two connected curves, one at each connector, for any later check to
// run.
var connectedCurves = DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(oElement);
if (connectedCurves.IsNullOrEmptyIList() || connectedCurves.Count != 2)
{
PairStateType = ElementChangeType.NotConnected;
return;
}
if (this.HostElement == null || this.HostElement.oElement == null)
{
PairStateType = ElementChangeType.NotFoundStructuralHost;
return;
}
// INVALID and NotConnected end the run; ChangedConnectedElements is recorded and the remaining
// checks continue.
var connectedElementsChenge = CheckIfDamperIsConnectedToSameMEPCurves(connectedCurves);
if (connectedElementsChenge != ElementChangeType.None)
{
if (connectedElementsChenge == ElementChangeType.INVALID ||
connectedElementsChenge == ElementChangeType.NotConnected)
{
PairStateType = connectedElementsChenge;
return;
}

ChangeTypes.Add(connectedElementsChenge);
}

FamilySymbol? newDamperType = null;
// InvalidChangeType and Delete from the type check are terminal; ChangedType is recorded.
var damperTypeChange = CheckType(docManager.DocH.CurrentProjectDocument, mappingConfig,
connectedCurves, ref newDamperType);

if (damperTypeChange != ElementChangeType.None)
{
if (damperTypeChange == ElementChangeType.InvalidChangeType ||
damperTypeChange == ElementChangeType.Delete)
{
PairStateType = damperTypeChange;
return;
}

ChangeTypes.Add(damperTypeChange);
}

// Only INVALID ends the run here; ChangePosition is recorded.
var damperPositionChange = CheckDamperPosition(docManager);
if (damperPositionChange != ElementChangeType.None)
{
if (damperPositionChange == ElementChangeType.INVALID)
{
PairStateType = damperPositionChange;
return;
}

ChangeTypes.Add(damperPositionChange);
}

// A Delete from the size check is terminal; ChangeDimension is recorded.
var damperDimentionChange = CheckForDamperSizeChange(connectedCurves);
if (damperDimentionChange != ElementChangeType.None)
{
if (damperDimentionChange == ElementChangeType.Delete)
{
PairStateType = ElementChangeType.Delete;
return;
}

ChangeTypes.Add(damperDimentionChange);
}

// ChangeTypes is not cleared in this method, so a Delete already in the list also ends the run as
// Delete.
if (ChangeTypes.Any(x => x == ElementChangeType.Delete))
{
PairStateType = ElementChangeType.Delete;
return;
}
// Example: [None, ChangedType, ChangePosition] loses None and becomes [ChangedType,
// ChangePosition], which the reorder turns into [ChangePosition, ChangedType].
if (ChangeTypes.Count > 1)
{
ChangeTypes.RemoveAll(x => x == ElementChangeType.None);
if (ChangeTypes.Count > 1)
{
ReorderChangeTypes();
}
}
}
else
{
PairStateType = ElementChangeType.Delete;
}
}
catch
{
PairStateType = ElementChangeType.Delete;
}
}

/// <summary>
/// Only one change is promoted to the front, chosen as ChangePosition, else ChangedType, else
/// ChangeDimension; the rest keep their order. Example: [ChangeDimension, ChangedConnectedElements,
/// ChangePosition] becomes [ChangePosition, ChangeDimension, ChangedConnectedElements].
/// </summary>
private void ReorderChangeTypes()
{
var orderedChangeTypes = new List<ElementChangeType>();
if (ChangeTypes.Contains(ElementChangeType.ChangePosition))
{
orderedChangeTypes.Add(ElementChangeType.ChangePosition);
ChangeTypes.RemoveAll(x => x == ElementChangeType.ChangePosition);
}
else if (ChangeTypes.Contains(ElementChangeType.ChangedType))
{
orderedChangeTypes.Add(ElementChangeType.ChangedType);
ChangeTypes.RemoveAll(x => x == ElementChangeType.ChangedType);
}
else if (ChangeTypes.Contains(ElementChangeType.ChangeDimension))
{
orderedChangeTypes.Add(ElementChangeType.ChangeDimension);
ChangeTypes.RemoveAll(x => x == ElementChangeType.ChangeDimension);
}
if (ChangeTypes.Count != 0)
{
orderedChangeTypes.AddRange(ChangeTypes);
}
ChangeTypes = orderedChangeTypes;
}

/// <summary>
/// A curve counts as new when its UniqueId matches no GUID in CuttingElements; one unmatched curve
/// is enough, and the loop does not stop early. An exception leaves the result at None.
/// </summary>
public ElementChangeType CheckIfDamperIsConnectedToSameMEPCurves(List<MEPCurve> connectedCurves)
{
var result = ElementChangeType.None;
try
{
if (!connectedCurves.IsNullOrEmptyIList() && connectedCurves.Count == 2)
{
foreach (var element in connectedCurves)
{
if (!CuttingElements.Any(x => x.GUID == element.UniqueId))
{
// Element added || changed
result = ElementChangeType.ChangedConnectedElements;
}
}
}
else // not connected to two elements || no connected elements
{
// A null or empty list means NotConnected, while any count other than two means INVALID.
if (connectedCurves.IsNullOrEmptyIList())
{
result = ElementChangeType.NotConnected;
}
else
{
result = ElementChangeType.INVALID;
}
}
}
catch
{
// ignored // nothing to do in this case
}
return result;
}

/// <summary>
/// Compares each curve's profile shape with the stored ProfileShape and asks the mapping
/// configuration for the family symbol that fits the host and that shape. An exception gives
/// Delete.
/// </summary>
private ElementChangeType CheckType(Document doc, MappingInfo mappingConfig, List<MEPCurve> connectedElements, ref FamilySymbol? newFamilySymbol)
{
var result = ElementChangeType.None;
try
{
if (!connectedElements.IsNullOrEmptyIList())
{
foreach (var element in connectedElements)
{
if (element is not MEPCurve) // nottalid MEPCurve, skypp it
{
continue;
}

// The shape is cast to int so it can be compared with the stored ProfileShape.
var @from = (int)HangersManager.GetShape(element, false);
// When the shape differs, the first curve decides: a mapped symbol gives ChangedType, no symbol
// gives InvalidChangeType, and the loop stops either way.
if (@from != CuttingElement.ProfileShape)
{
var newFamilySymbol1 = mappingConfig.GetFamilySymbolByConfig(doc, HostElement.oElement, @from);
if (newFamilySymbol1 != null)
{
result = ElementChangeType.ChangedType;
newFamilySymbol = newFamilySymbol1;
break;
}

result = ElementChangeType.InvalidChangeType;
break;
}
// else check Named Changing
var wantedFamilySymbol = mappingConfig.GetFamilySymbolByConfig(doc, HostElement.oElement, @from);
// When the shape is the same, a mapped symbol whose type name or family name differs from the
// damper's current symbol gives ChangedType, and the next curve is still checked.
if (wantedFamilySymbol != null &&
(wantedFamilySymbol.Name != (((FamilyInstance) oElement)!).Symbol.Name ||
wantedFamilySymbol.Family.Name !=
((FamilyInstance) oElement)!.Symbol.Family.Name))
{
result = ElementChangeType.ChangedType;
newFamilySymbol = wantedFamilySymbol;
continue;
}

// A missing mapping gives InvalidChangeType, but a later curve can still overwrite the result.
if (wantedFamilySymbol == null)
{
result = ElementChangeType.InvalidChangeType;
}
}
}
}
catch
{
result = ElementChangeType.Delete;
}
return result;
}

/// <summary>
/// Runs CheckType again to get the target symbol, then tests the fit with a throwaway instance
/// before changing the real damper's type.
/// </summary>
public void UpdateType(MappingInfo  mappingInfo)
{
SubTransaction? trans = null;
try
{
var connectedCurves = DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(oElement);
if (!connectedCurves.IsNullOrEmptyIList() && connectedCurves.Count == 2)
{
var connectedElements = DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(oElement);
FamilySymbol? newFamilySymbol = null;
// Because of short-circuiting, the fit test runs only when CheckType did not return
// InvalidChangeType.
if (CheckType(oElement!.Document, mappingInfo, connectedCurves, ref newFamilySymbol) ==
ElementChangeType.InvalidChangeType ||
!CheckIfNewTypeDamperWillFitInSamePlace(this.oElement.Document, newFamilySymbol, this.oElement,
connectedElements))
{
PairStateType = ElementChangeType.InvalidChangeType;
return;
}
trans = new SubTransaction(oElement!.Document);
trans.Start();

var ischanged = false;
// ChangeTypeId takes _oElement by ref, so the damper reference may be replaced; the branch below
// then re-reads GUID, FamilyAndType and Id from it.
var newId = ElementInfoUtils.ChangeTypeId(ref _oElement, newFamilySymbol!.Id, ref ischanged);
// This branch is taken only when ischanged comes back false and newId is a valid id; any other
// outcome rolls back and marks InvalidChangeType.
if (!ischanged && newId != null && newId != ElementId.InvalidElementId)
{
if (ChangeTypes.Contains(ElementChangeType.ChangedType))
{
ChangeTypes.Remove(ElementChangeType.ChangedType);
}
GUID = oElement.UniqueId;
FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(oElement);
Id = oElement.Id.IntOrLong();
if (ChangeTypes.IsNullOrEmptyIList())
{
PairStateType = ElementChangeType.None;
}
trans.Commit();
}
else
{
PairStateType = ElementChangeType.InvalidChangeType;
trans.RollBack();
}
}
}
catch
{
// Rollback happens only while the sub-transaction is still started, since committing or rolling
// back twice would throw.
if (trans != null && trans.GetStatus() == TransactionStatus.Started)
{
trans.RollBack();
}
PairStateType = ElementChangeType.InvalidChangeType;
}
}

/// <summary>
/// Compares the damper's connector sizes with the biggest connector found on the connected curves.
/// No biggest connector gives None, a damper with no connectors gives Delete, and an exception
/// gives Delete.
/// </summary>
private ElementChangeType CheckForDamperSizeChange(List<MEPCurve> connectedElements)
{
var result = ElementChangeType.None;
try
{
var biggestConnector = ConnectorUtils.GetBiggestConnectorForSizeFromMepCurves(connectedElements);
if (biggestConnector != null)
{
var damperConnectors = ConnectorUtils.GetConnectors(oElement);
if (!damperConnectors.IsNullOrEmptyIList())
{
if (!ConnectorUtils.AreDimentionsEqualByMepCurveConnector(biggestConnector, damperConnectors))
{
result = ElementChangeType.ChangeDimension;
}
}
else
{
result = ElementChangeType.Delete;
}
}
}
catch
{
result = ElementChangeType.Delete;
}
return result;
}

/// <summary>
/// Resizes the damper's connectors to the biggest connector on its connected curves. Every failing
/// path, such as a null doc, missing curves or connectors, a setter returning false, or an
/// exception, leaves result false, marks the pair INVALID and rolls back. With a null doc no
/// transaction is created.
/// </summary>
public void UpdateDamperSize(Document doc)
{
var result = false;
SubTransaction? trans = null;
if (doc != null)
{
trans = new SubTransaction(doc);
trans.Start();
try
{
var connectedMepCurves = DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(oElement);
if (!connectedMepCurves.IsNullOrEmptyIList())
{
var connectors = ConnectorUtils.GetConnectors(oElement);
if (!connectors.IsNullOrEmptyIList())
{
var biggestConnector = ConnectorUtils.GetBiggestConnectorForSizeFromMepCurves(connectedMepCurves);
if (biggestConnector != null)
{
try
{
if (ConnectorUtils.SetDimmensionsByMepCurveConnector(biggestConnector, connectors))
{
result = true;
if (ChangeTypes.Contains(ElementChangeType.ChangeDimension))
{
ChangeTypes.Remove(ElementChangeType.ChangeDimension);
}
}
}
catch
{
// ignored
}
}
}
}
}
catch
{
// ignored
}
}

if (result == false)
{
PairStateType = ElementChangeType.INVALID;
if (trans != null && trans.GetStatus() == TransactionStatus.Started)
{
trans.RollBack();
return;
}
return;
}
if (ChangeTypes.IsNullOrEmptyIList())
{
PairStateType = ElementChangeType.None;
}
if (trans != null && trans.GetStatus() == TransactionStatus.Started)
{
trans.Commit();
}
}

/// <summary>
/// Two stages: first, whether the damper's location point has left InsertedPoint; if not, whether
/// the damper axis still crosses the host at InsertedPoint, which catches a moved host. Any
/// exception or missing geometry gives INVALID.
/// </summary>
public ElementChangeType CheckDamperPosition(CoBimCoreManager docManager)
{
var result = ElementChangeType.None;
try
{
if (oElement != null)
{
if (!oElement.GetLocationPointPoint().IsTwoPointsEqual(this.InsertedPoint.GetXYZ()))
{
result = ElementChangeType.ChangePosition;
}
else // check if the damper was not moved with XY plane coordinates
{
var damperLine = ConnectorUtils.GetLineBetweenTwoConnector(oElement);
if (damperLine != null)
{
// The axis is extended by 1000 at both ends so it passes through the host; the mean of the
// intersections with the host planes is taken as the expected insertion point.
var lengthenLine = damperLine.LengthenLine(1000, 1000);
var intersections = new List<XYZ>();
CommonOpening.FindIntersectionDataByPlanes(docManager.DocH.UiApp, HostElement.oElement, lengthenLine,
ref intersections);
var meanPoint = intersections.GetMeanPoint();
if (meanPoint != null)
{
if (!meanPoint.IsTwoPointsEqual(this.InsertedPoint.GetXYZ()))
{
result = ElementChangeType.ChangePosition;
}
}
else
{
result = ElementChangeType.INVALID;
}
}
else
{
result = ElementChangeType.INVALID;
}
}
}
}
catch
{
result = ElementChangeType.INVALID;
}
return result;
}

/// <summary>
/// Moves the damper along its axis to the mean point where that axis crosses the host. A shift
/// below ShortCurveTolerance is not applied; instead the current point is stored as InsertedPoint
/// and ChangePosition is cleared.
/// </summary>
public void UpdatePosition(UIApplication uiApp)
{
var result = false;
SubTransaction? trans = null;
try
{
trans = new SubTransaction(uiApp.ActiveUIDocument.Document);
trans.Start();
if (oElement != null && oElement.Id != ElementId.InvalidElementId)
{
var damperLine = ConnectorUtils.GetLineBetweenTwoConnector(oElement);
if (damperLine != null)
{
var damperlengthenLine = damperLine.LengthenLine(1000, 1000);
var intersections = new List<XYZ>();
CommonOpening.FindIntersectionDataByPlanes(uiApp, HostElement.oElement, damperlengthenLine,
ref intersections);
var meanPoint = intersections.GetMeanPoint();
var currentDamperPoint = oElement.GetLocationPointPoint();
// A null meanPoint throws here, and the catch turns that into INVALID with a rollback.
var dist = meanPoint!.DistanceTo(currentDamperPoint);
if ((dist > uiApp.Application.ShortCurveTolerance) ||
(dist.IsDoublesEqual(uiApp.Application.ShortCurveTolerance)))
{
var connectors = ConnectorUtils.GetConnectors(oElement);
if (!connectors.IsNullOrEmptyIList())
{
var nearestConnector = ConnectorUtils.GetConnectorNearest(connectors, meanPoint);
if (nearestConnector != null)
{
// The curve on the connector nearest the target point is the one the damper will slide into, so
// that curve's extended line must contain the target point.
var connectedElements =
DamperUtils.GetMepCurveAndIntermediateFittingForConnector(nearestConnector);
if (!connectedElements.IsNullOrEmptyIList())
{
if (connectedElements.Any(x => x is MEPCurve))
{
Element foundedMepCurve =
connectedElements.Find(x => x is MEPCurve);
if (foundedMepCurve != null)
{
var foundedMepCurveLine = foundedMepCurve.GetLocationCurveLine();
var lengthenFoundLine =
foundedMepCurveLine.LengthenLine(1000, 1000);
if (foundedMepCurveLine != null && lengthenFoundLine.IsOnCurve(meanPoint, 0.001))
{
// Check if MEPCurve will still have some distance after move
var translationVector = meanPoint - currentDamperPoint;
var direction = (meanPoint - currentDamperPoint).Normalize();
var intermediateFittingsDistsnce = 0d;
// A family instance first in the list is taken as an intermediate fitting between the connector
// and the curve, and its connector-to-connector length is added to the reach.
if (connectedElements[0] is FamilyInstance)
{
var intermediateLine =
ConnectorUtils.GetLineBetweenTwoConnector(
connectedElements[0]);
if (intermediateLine != null && intermediateLine.IsBound)
{
intermediateFittingsDistsnce = intermediateLine.Length;
}
}

// The reach is half the damper's connector span plus the fitting length; for example, connectors 2
// apart and a fitting of 0.5 give 1 + 0.5 = 1.5.
var damperSideIntoMepCurveDistance = (connectors[0].Origin.DistanceTo(connectors[1].Origin) / 2) +
intermediateFittingsDistsnce;
if (FenteTia.Revit.Extentions.MEP.DuctAccesories.Utilities.CheckIfPipeWillStillHaveSomeDistanceAfterDamperMove(foundedMepCurveLine, meanPoint, direction, damperSideIntoMepCurveDistance))
{
// The move and the new InsertedPoint are applied only after the check confirms the curve keeps
// some length.
ElementTransformUtils.MoveElement(oElement.Document, oElement.Id, translationVector);
this.InsertedPoint = new XYZPoint(meanPoint);
if (ChangeTypes.Contains(ElementChangeType.ChangePosition))
{
ChangeTypes.Remove(ElementChangeType.ChangePosition);
}
result = true;
}
}
}
}
}
}
}
}
else
{
this.InsertedPoint = new XYZPoint(currentDamperPoint);
if (ChangeTypes.Contains(ElementChangeType.ChangePosition))
{
ChangeTypes.Remove(ElementChangeType.ChangePosition);
}
result = true;
}
}
}
}
catch
{
result = false;
}

if (result == false)
{
PairStateType = ElementChangeType.INVALID;
if (trans != null && trans.GetStatus() == TransactionStatus.Started)
{
trans.RollBack();
return;
}
return;
}
if (ChangeTypes.IsNullOrEmptyIList())
{
PairStateType = ElementChangeType.None;
}
if (trans != null && trans.GetStatus() == TransactionStatus.Started)
{
trans.Commit();
}
}

/// <summary>
/// Places a trial instance of the new type at the damper's point, corrects its position, rotates it
/// to the curves' direction and sizes it from the curve connector, then tests the fit. The
/// sub-transaction is always rolled back, so the trial instance is never kept, and any exception
/// counts as no fit.
/// </summary>
private bool CheckIfNewTypeDamperWillFitInSamePlace(Document doc, FamilySymbol newDamperType, Element damperWithChange,
List<MEPCurve> connectedPipes)
{
var result = true;
var subtrans = new SubTransaction(doc);
subtrans.Start();
try
{
var generalLine = GetLineFromMepCurves(connectedPipes);
var pipeConnectorVectors = InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(connectedPipes[0]);
var damperLocationPoint = damperWithChange.GetLocationPointPoint();
var newDamper = CreateFamilyInstanceUtils.NewFamilyInstance(doc, damperLocationPoint, newDamperType, StructuralType.NonStructural);
doc.Regenerate();
FenteTia.Revit.Extentions.MEP.DuctAccesories.Utilities.CorrectPosition(doc, newDamper, damperLocationPoint);
FenteTia.Revit.Extentions.MEP.DuctAccesories.Utilities.RotateAccesoryByMepCurveVectors(doc, newDamper, damperLocationPoint, pipeConnectorVectors, generalLine!.Direction);
ConnectorUtils.SetDimentionsByMepCurveConnector(newDamper, pipeConnectorVectors.Connector);
if (!ChekIfNewDamperWillFitBetweenCurrentPipes(newDamper, generalLine))
{
result = false;
}
}
catch
{
result = false; // some exception was generated, new Change will not fit
}
if (subtrans != null && subtrans.GetStatus() == TransactionStatus.Started)
{
subtrans.RollBack();
}
return result;
}

/// <summary>
/// Each connector of the trial damper must lie on the general line within 0.001 and stay at least
/// 0.001 from both of its ends; the first failure stops the loop. An empty connector list passes,
/// and an exception keeps the result reached so far.
/// </summary>
private bool ChekIfNewDamperWillFitBetweenCurrentPipes(FamilyInstance damperElement, Line generalLine)
{
var result = true;
try
{
var damperConnectors = ConnectorUtils.GetConnectors(damperElement);
foreach (var connector in damperConnectors)
{
if (!generalLine.IsOnCurve(connector.Origin, 0.001) ||
connector.Origin.DistanceTo(CurveUtils.GetEndPoint(generalLine, 0)) < 0.001 ||
connector.Origin.DistanceTo(CurveUtils.GetEndPoint(generalLine, 1)) < 0.001)
{
result = false; // new damper will not fit between two pipes
break;
}
}
}
catch
{
// nothing to do
}
return result;
}

#endregion
}
}
