/*
 * Maps each ElementChangeType value to how it is presented in the UI: a localized caption, a text
 * color, a tree-view node style, a grid grouping color, and whether undo is offered. Every method
 * is a stateless static lookup built on switch statements, so the methods can be called in any
 * order. Captions come from CutOpeningMui.GetString, which takes a resource key and a default
 * text. The damper caption methods reuse GetName for any value they do not handle themselves, and
 * the list overload combines several changes into one caption.
 */
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.Revit.Extentions.Common.Controls.Modify3;
using FenteTia.Wpf.Styles;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;


namespace FenteTia.CutOpening.Structural.Utils
{
	public static class ElementChangeTypeUtils
	{
		/// <summary>
		/// Gets the change type's name for presentation in treeview element.
		/// </summary>
		/// <returns>Presentation name.</returns>
		public static string GetName(ElementChangeType changeType)
		{
			// Any value without a case falls to the default, which returns the raw enum member
			// name from ToString; a newly added enum member shows its identifier until a case is
			// written for it.
			switch (changeType)
			{
				// None is captioned "Created" rather than left empty, so an element with no
				// pending change still gets a readable label.
				case ElementChangeType.None:
					return CutOpeningMui.GetString("globalCaptionCreated", "Created");
				case ElementChangeType.Delete:
					return CutOpeningMui.GetString("globalCaptionDelete", "Delete");
				case ElementChangeType.Add:
					return CutOpeningMui.GetString("globalCaptionCreateNew", "Create New");
				case ElementChangeType.ChangePosition:
					return CutOpeningMui.GetString("globalCaptionChangePosition",
						"Change Position");
				case ElementChangeType.ChangeDimension:
					return CutOpeningMui.GetString("globalCaptionChangeDimension",
						"Change Dimensions");
				case ElementChangeType.ChangeDepth:
					return CutOpeningMui.GetString("globalCaptionChangeDepth",
						"Change Depth");
				case ElementChangeType.ChangeElevation:
					return CutOpeningMui.GetString("globalCaptionChangeElevation",
						"Change elevation");
				// NotFound and NotFoundInReadFile share one caption, so the two cannot be told
				// apart by their text.
				case ElementChangeType.NotFound:
				case ElementChangeType.NotFoundInReadFile:
					return CutOpeningMui.GetString("globalCaptionNotFoundInXml",
						"Not found in Xml file");
				case ElementChangeType.ChangeForm:
					return CutOpeningMui.GetString("globalCaptionChangeShape",
						"Change shape");
				case ElementChangeType.ChangeHost:
					return CutOpeningMui.GetString("globalCaptionChangeHost",
						"Change host");
				case ElementChangeType.ChangeCutOffset:
					return CutOpeningMui.GetString("globalCaptionChangeCutOffset",
						"Cut Offset");
				case ElementChangeType.ChangeInsulationThickness:
					return CutOpeningMui.GetString("globalCaptionChangeInsulationThickness",
						"Change Insulation Thickness");
				case ElementChangeType.Unjoin:
					return CutOpeningMui.GetString("globalCaptionUnjoin",
						"Unjoin");
				case ElementChangeType.DeletedLinkedWindow:
					return CutOpeningMui.GetString("globalCaptionLinkedWindowDeleted",
						"Linked window deleted");
				case ElementChangeType.DeletedLinkedFileInstance:
					return CutOpeningMui.GetString("globalCaptionLinkedFileInstanceNotFound",
						"Linked file instance not found");
				case ElementChangeType.ChangePositionSize:
					return CutOpeningMui.GetString("globalCaptionChangePositionAndSize",
						"Change position and size");
				case ElementChangeType.ChangePositionType:
					return CutOpeningMui.GetString("globalCaptionChangePositionAndType",
						"Change position and type");
				case ElementChangeType.CuttingElementChangedPosition:
					return CutOpeningMui.GetString("globalCaptionCuttingElementChangedPosition",
						"Cutting element changed position");
				case ElementChangeType.CuttingElementChangedDimensions:
					return CutOpeningMui.GetString("globalCaptionCuttingElementChangedDimensions",
						"Cutting element changed dimensions");
				case ElementChangeType.ChangedOpeningType:
					return CutOpeningMui.GetString("globalCaptionChangedOpeningSymbol", "Changed opening symbol");
				case ElementChangeType.ChangedSystemType:
					return CutOpeningMui.GetString("globalCaptionChangedSystemType", "Changed system type");
				case ElementChangeType.ChangedSystemName:
					return CutOpeningMui.GetString("globalCaptionChangedSystemName", "Changed system name");
				case ElementChangeType.ChangedSystemClassification:
					return CutOpeningMui.GetString("globalCaptionChangedSystemClassification", "Changed system classification");
				case ElementChangeType.ChangedServiceType:
					return CutOpeningMui.GetString("globalCaptionChangedServiceType", "Changed service type");
				case ElementChangeType.CuttingElementNotFound:
					return CutOpeningMui.GetString("globalCaptionCuttingElementNotFound", "Cuting element not found");
				case ElementChangeType.IdentityDataParameterValue:
					return CutOpeningMui.GetString("globalCaptionIdentityDataParameterValue", "Identity Data parameter value");
				case ElementChangeType.NotFoundStructuralHost:
					return CutOpeningMui.GetString("globalCaptionNotFoundHost", "No Host found");
				default:
					return changeType.ToString();
			}
		}

		/// <summary>
		/// Damper-specific captions for Add and None; every value not listed here is delegated to
		/// GetName, so ChangePosition, for example, still reads "Change Position".
		/// </summary>
		public static string GetNameForDamper(ElementChangeType changeType)
		{
			switch (changeType)
			{
				case ElementChangeType.Add:
					return CutOpeningMui.GetString("globalCaptionCreateNewDamper",
						"Created new MEP damper");
				case ElementChangeType.None:
					return CutOpeningMui.GetString("globalCaptionCreatedDamper",
						"Created MEP damper");

				// ChangedConnectedElements, INVALID, ChangedType, Deleted, NotConnected and
				// InvalidChangeType have no case in GetName, so without these cases they would
				// show their raw enum names.
				case ElementChangeType.ChangedConnectedElements:
					return CutOpeningMui.GetString("globalCaptionChangedConnectedMEPCurves",
						"Changed MEP curves");
				case ElementChangeType.NotFoundStructuralHost:
					return CutOpeningMui.GetString("globalCaptionNotFoundHost", "No Host found");
				case ElementChangeType.INVALID:
					return CutOpeningMui.GetString("globalCaptionInvalid", "Invalid");
				case ElementChangeType.ChangedType:
					return CutOpeningMui.GetString("globalCaptionChangedType", "Changed type");
				case ElementChangeType.Deleted:
					return CutOpeningMui.GetString("globalCaptionDeleted", "Deleted");
				case ElementChangeType.NotConnected:
					return CutOpeningMui.GetString("globalCaptionNotConnected", "Not connected");
				case ElementChangeType.InvalidChangeType:
					return CutOpeningMui.GetString("globalCaptionInvalidChangeType",
						"Invalid change type");
				default:
					return GetName(changeType);
			}
		}

		/// <summary>
		/// Builds one caption for a damper with several changes: the "Change" prefix, then "
		/// position," when present, then " type," or " size," for each matching item, with the
		/// trailing comma trimmed at the end. An empty list returns the "Created MEP damper"
		/// caption instead, and a null list throws at changes.Count.
		/// </summary>
		internal static string GetNameForDamper(List<ElementChangeType> changes)
		{
			string name = CutOpeningMui.GetString("globalCaptionChange", "Change");

			if (changes.Count > 0)
			{
				// Position is handled before the loop so it always comes first, whatever the list
				// order: [ChangeDimension, ChangePosition] gives "Change position, size," and then
				// "Change position, size" once the comma is trimmed.
				if (changes.Contains(ElementChangeType.ChangePosition))
				{
					name += " " + CutOpeningMui.GetString("globalCaptionPosition", "position") + ",";
				}

				foreach (var item in changes)
				{
					// Skipping ChangePosition here stops the loop from appending it a second time
					// after the check above.
					if (item == ElementChangeType.ChangePosition)
						continue;
					// Items are not de-duplicated, so two ChangedType entries append "type,"
					// twice. Values with no case here add nothing to the caption.
					switch (item)
					{
						// The combined position values and Deleted contribute nothing; continue
						// simply moves on to the next item.
						case ElementChangeType.ChangePositionType:
							continue;
						case ElementChangeType.ChangePositionSize:
							continue;
						case ElementChangeType.Deleted:
							continue;

						case ElementChangeType.ChangedType:
							name += " " + CutOpeningMui.GetString("globalCaptionType", "type") + ",";
							break;

						case ElementChangeType.ChangeDimension:
							name += " " + CutOpeningMui.GetString("globalCaptionSize", "size") + ",";
							break;

						// These status values return at once and discard any text already built,
						// so [ChangeDimension, INVALID] yields only "Invalid".
						case ElementChangeType.INVALID:
							return CutOpeningMui.GetString("globalCaptionInvalid", "Invalid");
						case ElementChangeType.NotConnected:
							return CutOpeningMui.GetString("globalCaptionNotConnected", "Not connected");
						case ElementChangeType.InvalidChangeType:
							return CutOpeningMui.GetString("globalCaptionInvalidChangeType",
								"Invalid change type");
						case ElementChangeType.NotFoundStructuralHost:
							return CutOpeningMui.GetString("globalCaptionNotFoundHost", "No Host found");
					}
				}
			}
			else
			{
				return CutOpeningMui.GetString("globalCaptionCreatedDamper",
							"Created MEP damper");
			}



			// The comma is removed only when something was appended; a list holding only skipped
			// values, such as [ChangePositionSize], returns the bare "Change".
			if (name.EndsWith(","))
			{
				name = name.Substring(0, name.Length - 1);
			}

			return name;
		}

		/// <summary>
		/// Counts every value as a change except INVALID, None and NotFound, so Add and
		/// NotFoundInReadFile both return true.
		/// </summary>
		public static bool IsChangedChangeType(ElementChangeType changeType)
		{
			try
			{
				if (changeType != ElementChangeType.INVALID &&
								changeType != ElementChangeType.None &&
								changeType != ElementChangeType.NotFound)
				{
					return true;
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Same test as IsChangedChangeType, but Add is also excluded, so a newly added element is
		/// not reported as changed.
		/// </summary>
		public static bool IsChangedChangeTypeJoined(ElementChangeType changeType)
		{
			try
			{
				if (changeType != ElementChangeType.INVALID &&
								changeType != ElementChangeType.None &&
								changeType != ElementChangeType.NotFound &&
								changeType != ElementChangeType.Add)
				{
					return true;
				}
			}
			catch { }

			return false;
		}


		/// <summary>
		/// Only the delete values and CuttingElementNotFound map to red; Add maps to green, the
		/// position group to orange, ChangeDimension and ChangedType to blue, ChangeDepth to gray,
		/// and IdentityDataParameterValue to blue violet. The explicitly listed black cases give
		/// the same result as the default. This palette is separate from the tree and grid
		/// palettes: INVALID or NotConnected are black here but red in GetTreeViewNodeStyle.
		/// </summary>
		public static Color GetColor(ElementChangeType changeType)
		{
			switch (changeType)
			{
				case ElementChangeType.None:
					return Color.Black;
				case ElementChangeType.Delete:
				case ElementChangeType.Deleted:
				case ElementChangeType.DeletedLinkedWindow:
				case ElementChangeType.DeletedLinkedFileInstance:
					return Color.Red;
				case ElementChangeType.Add:
					return Color.Green;
				case ElementChangeType.ChangePosition:
				case ElementChangeType.Unjoin:
				case ElementChangeType.ChangePositionSize:
				case ElementChangeType.ChangeElevation:
					return Color.Orange;
				case ElementChangeType.ChangeDimension:
				case ElementChangeType.ChangedType:
					return Color.Blue;
				case ElementChangeType.CuttingElementNotFound:
					return Color.Red;
				case ElementChangeType.ChangeDepth:
					return Color.Gray;
				case ElementChangeType.IdentityDataParameterValue:
					return Color.BlueViolet;
				case ElementChangeType.Reinserted:
				case ElementChangeType.TemporaryUnjoined:
				case ElementChangeType.NotFound:
				case ElementChangeType.ChangeForm:
				case ElementChangeType.ChangeHost:
				case ElementChangeType.ChangeCutOffset:
				case ElementChangeType.ChangeInsulationThickness:
				case ElementChangeType.ChangePositionType:
					return Color.Black;
				default:
					return Color.Black;
			}
		}

		/// <summary>
		/// Starts from a default TreeViewNodeStyle and sets only what the case needs; values that
		/// reach the default branch keep the style exactly as constructed.
		/// </summary>
		public static TreeViewNodeStyle GetTreeViewNodeStyle(ElementChangeType changeType)
		{
			var vAppearance = new TreeViewNodeStyle();
			switch (changeType)
			{
				// None is the only value rendered bold.
				case ElementChangeType.None:
					vAppearance.Bold = true;
					vAppearance.TextColor = Color.Black;
					break;
				case ElementChangeType.INVALID:
				case ElementChangeType.Delete:
				case ElementChangeType.Deleted:
				case ElementChangeType.NotConnected:
				case ElementChangeType.InvalidChangeType:
				case ElementChangeType.NotFoundStructuralHost:
				case ElementChangeType.CuttingElementNotFound:
					vAppearance.TextColor = Color.Red;
					break;
				case ElementChangeType.Add:
					vAppearance.TextColor = Color.Green;
					break;
				case ElementChangeType.ChangePosition:
				case ElementChangeType.Unjoin:
				case ElementChangeType.ChangePositionSize:
				case ElementChangeType.ChangeElevation:

					vAppearance.TextColor = Color.Orange;
					break;
				case ElementChangeType.ChangeDimension:
				case ElementChangeType.ChangedType:
				// Changes to the cutting element share blue with the element's own dimension and
				// type changes.
				case ElementChangeType.CuttingElementChangedPosition:
				case ElementChangeType.CuttingElementChangedDimensions:
					vAppearance.TextColor = Color.Blue;
                    break;
				case ElementChangeType.ChangedOpeningType:
					vAppearance.TextColor = Color.Brown;
					break;
				case ElementChangeType.ChangedSystemType:
				case ElementChangeType.ChangedServiceType:
				case ElementChangeType.ChangedSystemName:
				case ElementChangeType.ChangedSystemClassification:
					vAppearance.TextColor = Color.MediumPurple;
					break;
				case ElementChangeType.ChangeDepth:
					vAppearance.TextColor = Color.Gray;
					break;
				case ElementChangeType.IdentityDataParameterValue:
					vAppearance.TextColor = Color.BlueViolet;
					break;
				default:
					break;
			}
			return vAppearance;
		}

		/// <summary>
		/// Most values resolve through shared resource keys, but ChangedOpeningType, the system
		/// values and IdentityDataParameterValue return fixed System.Drawing colors instead. The
		/// default is the same green as Add, so unlisted values such as Unjoin or ChangeForm group
		/// with added elements. ChangeDepth is orange here but gray in the other two color methods,
		/// and ChangeCutOffset is blue here but black in GetColor.
		/// </summary>
		public static Color GetDataGridViewGroupingColor(ElementChangeType changeType)
		{
			switch (changeType)
			{
				case ElementChangeType.None:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Black);
				case ElementChangeType.INVALID:
				case ElementChangeType.Delete:
				case ElementChangeType.Deleted:
				case ElementChangeType.NotConnected:
				case ElementChangeType.InvalidChangeType:
				case ElementChangeType.NotFoundStructuralHost:
				case ElementChangeType.DeletedLinkedWindow:
				case ElementChangeType.DeletedLinkedFileInstance:
				case ElementChangeType.CuttingElementNotFound:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Red);
				case ElementChangeType.Add:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Green);
				case ElementChangeType.ChangePosition:
				case ElementChangeType.ChangeDepth:
				case ElementChangeType.ChangePositionSize:
				case ElementChangeType.ChangeElevation:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Orange);
				case ElementChangeType.ChangeDimension:
				case ElementChangeType.ChangeCutOffset:
				case ElementChangeType.ChangedType:
				case ElementChangeType.CuttingElementChangedPosition:
				case ElementChangeType.CuttingElementChangedDimensions:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Blue);
				case ElementChangeType.ChangedOpeningType:
					return System.Drawing.Color.Brown;
				case ElementChangeType.ChangedSystemType:
				case ElementChangeType.ChangedServiceType:
				case ElementChangeType.ChangedSystemName:
				case ElementChangeType.ChangedSystemClassification:
					return System.Drawing.Color.MediumPurple;
				case ElementChangeType.IdentityDataParameterValue:
					return System.Drawing.Color.BlueViolet;
				default:
					return FenteTia.Wpf.Controls.SharedResourcesExtensions.GetColor(GroupingBackgroundResourceKey.Green);
			}
		}

		/// <summary>
		/// Undo is offered for only five values. Combined values such as ChangePositionSize or
		/// ChangePositionType return false even though their single parts, ChangePosition and
		/// ChangeDimension, return true.
		/// </summary>
		public static bool IsUndoAvailable(ElementChangeType changeType)
		{
			switch (changeType)
			{
				case ElementChangeType.ChangePosition:
				case ElementChangeType.ChangeDimension:
				case ElementChangeType.ChangeForm:
				case ElementChangeType.ChangeCutOffset:
				case ElementChangeType.ChangedOpeningType:
					return true;
				default:
					return false;
			}
		}

	}
}
