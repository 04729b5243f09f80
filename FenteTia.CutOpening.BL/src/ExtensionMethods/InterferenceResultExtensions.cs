/*
 * Extension methods over interference results, where a host element is crossed by one or more
 * cutters and may already carry an insert and sub-results. One group classifies host and cutter
 * pairs, and another builds the cutter solid in host coordinates. Others place or delete opening
 * family instances in the current project document, or compare live results with exported DTOs.
 * The comparisons match by Uid, by a host-and-cutter Uid, or by shared sub-element Uids.
 * IsNotSameOrSubItem chains four of these checks, and several checks swallow exceptions and answer
 * false.
 */
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.Geometry;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.BL.ExtensionMethods
{
    public static class InterferenceResultExtensions
    {       
		internal static bool CutterAndHostAreStructuralFraming(this IInterferenceResult item) 
			=> item.Host.E.IsFramingElementCo() && item.Cutter.E.IsFramingElementCo();

		internal static bool IsArcWallAndCurvedElement(this IInterferenceResult item) 
			=> item.Host.E is HostObject && item.Host?.E?.GetLocationCurveCurve() is Arc
				&& (item.Cutter.E.IsMepCurveCo() || item.Cutter.E.IsFramingElementCo());

		internal static bool IsHostObjectAndCurvedElement(this IInterferenceResult item) 
			=> item.Host.E is HostObject && (item.Cutter.E.IsMepCurveCo() || item.Cutter.E.IsFramingElementCo());

		/// <summary>
		/// This is the complement of the curved-element check on the cutter side: it is true when
		/// the cutter is neither an MEP curve nor a framing element.
		/// </summary>
		internal static bool IsHostObjectAndGeometryElement(this IInterferenceResult item) 
			=> item.Host.E is HostObject && !item.Cutter.E.IsMepCurveCo() && !item.Cutter.E.IsFramingElementCo();

		internal static bool IsStructuralFramingAndCurvedElement(this IInterferenceResult item) 
			=> item.Host.E.IsSupportedStructuralHostElementCo() && (item.Cutter.E.IsMepCurveCo() || item.Cutter.E.IsFramingElementCo());

		internal static bool IsStructuralFramingAndGeometryElement(this IInterferenceResult item) 
			=> item.Host.E.IsSupportedStructuralHostElementCo() && !item.Cutter.E.IsMepCurveCo() && !item.Cutter.E.IsFramingElementCo();

		/// <summary>
		/// A null transform falls back to identity, and the result is null when the host has no
		/// element.
		/// </summary>
		internal static Solid GetHostSolid(this IInterferenceResult item, Transform t = null)
        {
            t ??= Transform.Identity;
            return item.Host.E?.GetJoinedSolid(t);
        }

		/// <summary>
		/// Each cutter's solid is moved from its own document into the host document, then through
		/// t. Cutters without an element or without a solid are skipped, and the remaining solids
		/// are joined starting from the largest.
		/// </summary>
		public static Autodesk.Revit.DB.Solid GetCuttingSolidInHostCoordinates1(this IInterferenceResult item, Transform t)
		{
			t ??= Transform.Identity;
			List<Solid> allSolids = [];
			foreach (var cutter in item.GetAllCutters())
			{
				if (!cutter.HasElement()) continue;
				var transform = cutter.DocInfo.GetTransform(item.Host.DocInfo);
				// t.Multiply(transform) applies the document-to-document transform first and t
				// second.
				transform = t.Multiply(transform);
				var solid = cutter.E.GetJoinedSolid(transform);
				if (solid != null) allSolids.Add(solid);
			}
			return allSolids.JoinSolidsStartingBiggest();
		}
		internal static FamilyInstance InsertOpening(this IInterferenceResult item, DocumentContainer docH, InsertionParsingResult insertionData, FamilySymbol openingSymbol)
		{
			try
			{
				Reference referenceOnTheFace = insertionData.Intersection.IntersectionFace.R;

				// A face in a linked host document must be re-referenced through the link instance
				// before an instance in the current project can be hosted on it.
				if (item.Host.IsLinkedElement) referenceOnTheFace = referenceOnTheFace.CreateLinkReference(item.Host.DocInfo.LinkDocInst as RevitLinkInstance);
				// The intersection point and reference direction are expressed in host document
				// coordinates, so both are mapped into the current project document before
				// placement.
				var intersection = insertionData.Intersection.Intersection.TransformPointToDocument(item.Host.DocInfo, docH.CurrentProjectDocumentInfo);
			    var referenceDirection = insertionData.GetReferenceDirection().TransformVectorToDocument(item.Host.DocInfo, docH.CurrentProjectDocumentInfo);
			    var newInst = CreateFamilyInstanceUtils.NewFamilyInstance(docH.CurrentProjectDocument, referenceOnTheFace, intersection, referenceDirection, openingSymbol);
			    
				// Regeneration makes the new instance's geometry and parameters reflect its
				// placement before callers read them.
				docH.RegenerateDocument();

				return newInst;
			}
			catch (Exception ex)
			{
				// Any failure is logged and null is returned, so callers must handle a null
				// instance.
				Logger.WriteLine("Unexpected error during openings instance creation", ex);
			}

			return null;
		}

		/// <summary>
		/// Compares the authored insert's area with the recalculated one; shapes other than Round
		/// and Rectangular leave both areas at 0.
		/// </summary>
		internal static bool RecalculatedIsBigger(this IInterferenceResult item, InsertionParsingResult insertionData)
		{
		    var authoredArea = 0.0;
		    var recalculatedArea = 0.0;

		    switch (item.Insert.Shape)
		    {
		        case Domain.Enums.OpeningShape.Round:
                    // Round example: an authored diameter of 0.5 gives π·0.25² ≈ 0.196, and a
                    // recalculated 0.6 gives ≈ 0.283, so the result is true.
                    authoredArea = Math.PI * Math.Pow((item.Insert.Dimensions.GetDiameter() / 2), 2);
		            recalculatedArea = Math.PI * Math.Pow((insertionData.GetDiameter() / 2), 2);
		            break;
		        case Domain.Enums.OpeningShape.Rectangular:
		            authoredArea = item.Insert.Dimensions.GetWidth() * item.Insert.Dimensions.GetHeight();
		            recalculatedArea = insertionData.W * insertionData.H;
		            break;
        	}

			return recalculatedArea.IsMoreAndNotEqual(authoredArea);
		}

		/// <summary>
		/// The priority order is insert level, then host level, then cutter level; null is returned
		/// when none of them has a level.
		/// </summary>
		internal static Level GetLevelByPriority(this IInterferenceResult item)
		{
			Level level = item.Insert.E.GetLevel();
		    if (level != null) return level;

		    level = item.Host.E.GetLevel();
		    if (level != null) return level;

		    level = item.Cutter.E.GetLevel();
		    return level;
		}

		/// <summary>
		/// True only when the DTO is neither the same result, nor one of the item's subs, nor its
		/// parent, nor shares any sub with it. An exception makes the pair count as related
		/// (false).
		/// </summary>
		internal static bool IsNotSameOrSubItem(this IInterferenceResult item, InterferenceResultExportDto itemDto)
        {
			try
			{
				return !IsMatchById(item, itemDto)
						&& !IsSubItem(item, itemDto)
						&& !IsParentItem(item, itemDto)
						&& !IsAnySubItemInside(item, itemDto);
            }
			catch (Exception)
			{				
			}

			return false;
        }

		internal static bool IsMatchById(this IInterferenceResult item, InterferenceResultExportDto itemDto)
		{
			try
			{
			if (item == null || itemDto == null) return false;

			// A candidate must match by Uid or by the host-and-cutter Uid before sub-elements are
			// compared.
			if (item.Uid != itemDto.Uid && !item.IsMatchByHostAndCutterUid(itemDto)) return false;

			var itemSubCount = item.SubElements?.Count ?? 0;
			var itemDtoSubCount = itemDto.SubElements?.Count ?? 0;

			if (itemSubCount == 0 && itemDtoSubCount == 0) return true;

			if (itemSubCount != itemDtoSubCount) return false;

			// Matching is not one-to-one. Item subs {A, A} against DTO subs {A, B} pass, because
			// each item sub only needs some DTO sub with the same Uid or host-and-cutter Uid.
			return item.SubElements.All(sub => itemDto.SubElements.Any(subDto =>
				sub.Uid == subDto.Uid ||
				sub.IsMatchByHostAndCutterUid(subDto)));
			}
			catch (Exception)
			{
			}

			return false;
		}

		internal static bool IsMatchByHostAndCutterUid(this IInterferenceResult item, InterferenceResultExportDto itemDto)
		{
			// Nulls on either side give false, but only the item's host and cutter are checked for
			// having an element.
			if (item.Host == null || itemDto.Host == null) return false;
			if (item.Cutter == null || itemDto.Cutter == null) return false;
			if (!item.Host.HasElement() || !item.Cutter.HasElement()) return false;

			var uid = item.GetUidByHostAndCutter();
			var dtoUid = itemDto.GetUidByHostAndCutter();

			return uid == dtoUid;
		}

		/// <summary>
		/// Parent Uids are excluded on both sides (false), so only sub-element Uids are compared,
		/// after both lists are confirmed non-empty and equal in length.
		/// </summary>
		internal static bool IsSameBySubElements(this IInterferenceResult item, InterferenceResultExportDto itemDto)
        {
            if (item.SubElements.IsEmpty() || itemDto.SubElements.IsEmpty())
                return false;
            if (item.SubElements.Count != itemDto.SubElements.Count)
                return false;
            return item.GetAllDependentUids(false).All(current => itemDto.GetAllDependantUids(false).Any(export => export == current));
        }

        /// <summary>
        /// Example: a DTO with Uid P and subs S1 and S2 yields [P, S1, S2] by default and [S1, S2]
        /// with false. A DTO without subs yields [P] either way.
        /// </summary>
        internal static List<string> GetAllDependantUids(this InterferenceResultExportDto itemDto, bool includeParentIfJoined = true)
        {
            List<string> uids = [];
            if (includeParentIfJoined || itemDto.SubElements.IsEmpty())
                uids.Add(itemDto.Uid);
            itemDto.SubElements?.ForEach(sub => uids.Add(sub.Uid));
            return uids;
        }

        /// <summary>
        /// True when the DTO is one of the item's sub-elements.
        /// </summary>
        internal static bool IsSubItem(this IInterferenceResult item, InterferenceResultExportDto itemDto) 
			=> item != null && itemDto != null && !item.SubElements.IsEmpty() && item.SubElements.Any(x => x.Uid == itemDto.Uid);

        /// <summary>
        /// If the item has subs, every one of its sub Uids must be among the DTO's subs. Otherwise
        /// the item itself must be one of the DTO's subs.
        /// </summary>
        internal static bool IsParentItem(this IInterferenceResult item, InterferenceResultExportDto itemDto)
        {
            if (item == null || itemDto == null || itemDto.SubElements.IsEmpty())
                return false;
            if (item.SubElements.IsNotEmpty())
                return item.GetAllDependentUids(false).All(subUid => itemDto.SubElements.Any(x => x.Uid == subUid));
            return itemDto.SubElements.Any(x => x.Uid == item.Uid);
        }

        /// <summary>
        /// True when the two results share at least one sub-element Uid.
        /// </summary>
        internal static bool IsAnySubItemInside(this IInterferenceResult item, InterferenceResultExportDto itemDto) 
			=> item != null && itemDto != null && (!item.SubElements.IsEmpty() && !itemDto.SubElements.IsEmpty()) 
				&& item.SubElements.Any(x => itemDto.SubElements.Any(y => x.Uid == y.Uid));

		internal static bool AreEqualOrSubElement(this IInterferenceResult item, IInterferenceResult other)
        {
	        if (other == null)
		        return false; 
	        if (item == null)
		        return false; 
	        if (item.Uid == other.Uid) return true; 
	        // An item without subs, whose host has no parent, can only match by its own Uid.
	        if (item.SubElements.IsEmpty() && item.Host.Parent == null) 
		        return false;

	        // Falls back to an overlap of dependent Uids, which include parents by default.
	        return item.AnySameSubElement(other);
        }

        internal static bool AnySameSubElement(this IInterferenceResult item, IInterferenceResult other) 
			=> item != null && other != null 
				&& item.GetAllDependentUids().Any(uid => other.GetAllDependentUids().Any(otherUid => uid == otherUid));

        /// <summary>
        /// The insert is deleted from its own element's document; Revit needs an open transaction
        /// for this. Errors are logged and not rethrown.
        /// </summary>
        internal static void DeleteInsert(this IInterferenceResult item)
        {
            try
            {
                if (item.Insert.HasElement())
                {
					item.Insert.E.Document.Delete(item.Insert.E.Id);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Delete opening unexpected error occured", ex);
            }
        }

		public static bool HostIsWall(this IInterferenceResult item)
			=> item?.Host?.E != null && item?.Host?.E is Wall && item?.Host?.E?.GetLocationCurveCurve() is Line;

		public static bool HostIsArcWall(this IInterferenceResult item) 
			=> item?.Host?.E != null && item?.Host?.E is Wall && item?.Host?.E?.GetLocationCurveCurve() is Arc;

		public static bool HostIsFloor(this IInterferenceResult item)
		{
			// A host counts as a floor either by its Revit class or by the Floors built-in
			// category id.
			if (item?.Host?.E is CeilingAndFloor) 
				return true;

            return item?.Host?.E?.Category?.Id.IntOrLong() == (int)BuiltInCategory.OST_Floors;
		}

		public static bool HostIsCeiling(this IInterferenceResult item) 
			=> item?.Host?.E is Floor;

		public static bool HostIsFloorOrCeiling(this IInterferenceResult item) 
			=> HostIsFloor(item) || HostIsCeiling(item);

		public static bool HostIsBeam(this IInterferenceResult item) 
			=> item.Host.E.IsSupportedStructuralHostElementCo();

		public static bool HostIsRoof(this IInterferenceResult item) 
			=> item?.Host?.E?.Category?.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs;

		/// <summary>
		/// Projection applies only to a line-based MEP or fabrication cutter crossing a floor, a
		/// ceiling or a supported structural host.
		/// </summary>
		public static bool IsValidForCutterVectorsProjection(this IInterferenceResult item) 
			=> item.CutterIsLineBased() && (item.HostIsFloorOrCeiling() || item.HostIsBeam());

        /// <summary>
        /// Multi-host elements and stacked walls match when any member has the result host's UID;
        /// any other host must match directly. Exceptions give false.
        /// </summary>
        public static bool BelongsToHost(this IBimElement host, IInterferenceResult item)
        {
            try
            {

	            if (host is MultiHostElement multiHost)
		            return multiHost.Members
			            .Any(m => m.UID == item.Host.UID);
	            if (host.IsStackedWall())
		            return (host.GetStackedWallMembers())
			            .Any(m => m.UID == item.Host.UID);
	            if (host.UID == item.Host.UID)
		            return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// The element belongs when its UID equals that of any of the result's cutters, including
        /// additional ones returned by GetAllCutters.
        /// </summary>
        public static bool BelongsToCuttingElement(this IBimElement cuttingElement, IInterferenceResult item)
        {
            try
            {
                return item.GetAllCutters()
                    .Any(cutter => cuttingElement.UID == cutter.UID);
            }
            catch (Exception)
            {
            }
            
            return false;
        }

        /// <summary>
        /// A null list yields null rather than an empty list.
        /// </summary>
        public static List<IInterferenceResult> FindAllNew(this List<IInterferenceResult> items) 
			=> items?.FindAll(x => x.AnalysisResult.Category.IsNew());

        public static List<IInterferenceResult> FindAllImportNew(this List<IInterferenceResult> items) 
			=> items?.FindAll(x => x.AnalysisResult.Category.IsValidImport());

        /// <summary>
        /// Only inserts that exist and are not in a linked document are deleted. All ids go in one
        /// call with the first match's document, so they are expected to belong to it.
        /// </summary>
        public static void DeleteInserts(this List<IInterferenceResult> items)
        {
	        if(items.IsEmpty()) return;
	        
	        var matchingItems = items.FindAll(x => x.Insert.HasElement() && !x.Insert.IsLinkedElement);
	        if(matchingItems.IsEmpty()) return;

            DocumentUtils.DeleteElements(matchingItems.Select(x => x.Insert.E.Id).ToList(), matchingItems[0].Insert.E.Document);            
        }

        /// <summary>
        /// Requires both an existing insert element and the Inserted analysis category.
        /// </summary>
        public static bool IsInserted(this IInterferenceResult item)
			=> item?.Insert != null && item.Insert.HasElement() && item.AnalysisResult.Category == Domain.Enums.AnalysisCategory.Inserted;

        public static bool IsNotACurtainWall(this IBimElement e) => (e?.E).IsNotACurtainWall();
        /// <summary>
        /// Null and non-wall elements count as not curtain walls; only an actual curtain wall
        /// returns false.
        /// </summary>
        public static bool IsNotACurtainWall(this Element? e)
        {
            if (e == null)
                return true;
            if (e is not Wall wall)
                return true;
            return !wall.IsCurtainWall();
        }
        public static bool IsNoACurtainGridRoof(this IBimElement e) => (e?.E).IsNoACurtainGridRoof();
        /// <summary>
        /// Only a footprint roof whose CurtainGrids is non-null returns false; null and any other
        /// element return true.
        /// </summary>
        public static bool IsNoACurtainGridRoof(this Element? e)
        {
            if (e == null)
                return true;
            if (e is not FootPrintRoof roof)
                return true;
            return roof.CurtainGrids == null;
        }
        /// <summary>
        /// The cutter must be a fabrication part or MEP curve and also be line based.
        /// </summary>
        public static bool CutterIsLineBased(this IInterferenceResult item) 
			=> item.Cutter.E.IsFabricationPartOrMepCurveCo() && item.Cutter.E.IsElementLineBased();
    }
}
