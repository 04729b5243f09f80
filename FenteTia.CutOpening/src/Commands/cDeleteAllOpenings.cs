/*
 * Deletes the openings this add-in placed in the active Revit document, from the whole model, the
 * active view or the current selection, depending on the InsertCollectionFrom value passed to
 * DeleteOpenings. Execute and Start(UIApplication) store the application and pass the command to a
 * Core object, and the parameterless Start calls DeleteOpenings for the whole model. The in-view
 * and selected-openings commands call the same static method. DeleteOpenings opens a transaction
 * group and one transaction, then gathers three kinds of candidates: opening pairs, structural
 * pairs and existing insert items. It narrows the pairs with FilterVisible or FilterSelection,
 * asks for confirmation, deletes the elements and rewrites the pair data stored in the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenteTia.ElementUtils;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Structural;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using FenteTia.Common.Command;
using FenteTia.LoggingUtility;
using FenteTia.BimCore.Models;
using FenteTia.BimCore.Services.ElementProviders.ByCategories;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.Infrastructure.ExistingItems;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.DataAnalytics.GoogleAnalytics;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.Utilities;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.CutOpening.Structural.FailureHandling;

using FenteTia.Revit.MenuBuilder.Enums;
using FenteTia.CommonControls.UI.DialogService;

namespace FenteTia.CutOpening.Commands
{
	/// <summary>
	/// Manual mode is required because DeleteOpenings opens and commits its own transaction group
	/// and transaction.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	public class cDeleteAllOpenings : ICommandStart
	{
		/// <summary>
		/// Start(UIApplication) assigns this before Core is started, and the parameterless Start
		/// reads it.
		/// </summary>
		public UIApplication UiApp { get; set; }

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		/// <summary>
		/// The parameter has the same name as the property, so the assignment needs this.UiApp.
		/// </summary>
		public Result Start(UIApplication UiApp)
		{
			this.UiApp = UiApp;

			var core = new Core();
			core.Start(this);
			return core.Result;
		}

		public Result Start()
		{
			return DeleteOpenings(UiApp, InsertCollectionFrom.All);
		}

		/// <summary>
		/// Returns Failed when nothing is found, when the user does not answer Yes, or when an
		/// exception is caught. It returns Succeeded only after the delete and the pair-data
		/// rewrite.
		/// </summary>
		public static Result DeleteOpenings(UIApplication uiApp, InsertCollectionFrom collectInsertsFrom)
		{
			Result result = Result.Failed;
			var cocoreDocH = new CoBimCoreManager(uiApp);

			try
			{
				// These keys are the defaults for All, and the switch below replaces them for view
				// or selection. Each key is resolved through CutOpeningMui.GetString, and the
				// transaction key also serves as the dialog title.
				var transactionName = "cDeleteAllOpenings";
				var messageAreYouSureYouWant = "messageAreYouSureYouWantToDeleteAllOpenings";
				switch (collectInsertsFrom)
				{
					case InsertCollectionFrom.InView:
						transactionName = "cDeleteInViewOpenings";
						messageAreYouSureYouWant = "messageDeleteInsertedOpeningsInCurrentView";
						break;
					case InsertCollectionFrom.InSelection:
						transactionName = "cDeleteSelectedOpenings";
						messageAreYouSureYouWant = "messageDeleteInsertedOpeningsInSelection";
						break;
				}

				cocoreDocH.DocH.StartTransactionGroup(CurrentPackage.Component.DisplayName);
				cocoreDocH.DocH.StartTransaction(CutOpeningMui.GetString(transactionName), new FailureHandlingPreprocessor(uiApp));
				var existingItems = ExistingItemsExtractor.Create(cocoreDocH.DocH).CollectInserts(collectInsertsFrom)?.ToList();

				var openingPairs = ElementPairCollection.ExtractExistingPairsFromDocument(cocoreDocH.DocH);

				var structuralFamilies = StructuralElementPairCollection.ExtractExistingStructuralPairsFromDocument(cocoreDocH.DocH);

				// Elements are resolved before filtering because FilterVisible and FilterSelection
				// read oElement.Id and oElement.Category.
				cocoreDocH.BimParser.CollectElementsForElementPairs(openingPairs, false);
				cocoreDocH.DocH.CollectElementsForStructuralOpeningElementPairs(structuralFamilies);

				// For All there is no case here, so every pair found in the document stays a
				// candidate.
				switch (collectInsertsFrom)
				{
					case InsertCollectionFrom.InView:
						openingPairs = FilterVisible(openingPairs, cocoreDocH.DocH);
						structuralFamilies = FilterVisible(structuralFamilies, cocoreDocH.DocH);
						break;
					case InsertCollectionFrom.InSelection:
						openingPairs = FilterSelection(openingPairs, cocoreDocH.DocH);
						structuralFamilies = FilterSelection(structuralFamilies, cocoreDocH.DocH);
						break;
				}

				// The message appears only when all three sources are empty. The open transaction
				// and group are then committed with nothing changed, and the method returns
				// Failed.
				if (openingPairs.IsEmpty() && structuralFamilies.IsEmpty() && existingItems.IsEmpty())
				{
					MessageBoxService.Show(CutOpeningMui.GetString("messageNoOpeningsFound"), null, MessageDialogResult.OK, MessageDialogIcon.Information);
					cocoreDocH.DocH.CommitTransaction();
					cocoreDocH.DocH.CommitTransactionGroup();
					return result;
				}

				// No is the default button, and any answer other than Yes commits the unchanged
				// transaction and returns Failed.
				if (MessageBoxService.ShowYesNo(CutOpeningMui.GetString(messageAreYouSureYouWant), CutOpeningMui.GetString(transactionName), MessageDialogResult.No, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
				{
					cocoreDocH.DocH.CommitTransaction();
					cocoreDocH.DocH.CommitTransactionGroup();
					return result;
				}



				var elementsList = new List<Element>();

				// Pairs whose element did not resolve are skipped, so only real elements reach the
				// delete list.
				var openingFamiliesList = openingPairs?.FindAll((x) => x.oElement != null)?.Select((x) => x.oElement)?.ToList();
				if (openingFamiliesList.IsNotEmpty())
				{
					elementsList.AddRange(openingFamiliesList);
				}

				var structuralFamiliesList = structuralFamilies?.FindAll((x) => x.oElement != null)?.Select((x) => x.oElement)?.ToList();
				if (structuralFamiliesList.IsNotEmpty())
				{
					elementsList.AddRange(structuralFamiliesList);
				}
				// Existing insert items add their E element to the same list, so all three sources
				// are deleted together.
				var bimElementsList = existingItems?.Select((x) => x.E)?.ToList();
				if (bimElementsList.IsNotEmpty())
				{
					elementsList.AddRange(bimElementsList);
				}

				// One call deletes every collected element inside the open transaction.
				DocumentUtils.DeleteElements(elementsList, cocoreDocH.DocH.Doc);

				// The stored pair data is wiped from the document; a delete in view or selection then
				// stores again the pairs whose openings are left in place.
				var keptPairs = collectInsertsFrom == InsertCollectionFrom.All ? null : ElementPairCollection.ExtractExistingPairsFromDocument(cocoreDocH.DocH);
				// These extractions run after the delete but before the stored data is wiped, so
				// they read what is still stored at that point. For All both values are null, and
				// nothing is saved back.
				var keptStructuralPairs = collectInsertsFrom == InsertCollectionFrom.All ? null : StructuralElementPairCollection.ExtractExistingStructuralPairsFromDocument(cocoreDocH.DocH);
				// The kept pairs must be extracted before this wipe, or there would be nothing
				// left to save again.
				ElementPairCollection.DeleteElementPairsData(cocoreDocH.DocH.Doc);

				StructuralElementPairCollection.DeleteElementPairsData(cocoreDocH.DocH.Doc);
				if (keptPairs.IsNotEmpty())
					ElementPairCollection.SavePairs(cocoreDocH.DocH.Doc, keptPairs);
				if (keptStructuralPairs.IsNotEmpty())
					StructuralElementPairCollection.SaveElementPairs(cocoreDocH.DocH.Doc, keptStructuralPairs);

				cocoreDocH.DocH.CommitTransaction(false);
				cocoreDocH.DocH.CommitTransactionGroup(transactionCommited: false);
				result = Result.Succeeded;
			}
			catch (Exception)
			{
				// On any exception the transaction and group are committed in their current state
				// and Failed is returned. The exception is not logged here.
				cocoreDocH.DocH.CommitTransaction();
				cocoreDocH.DocH.CommitTransactionGroup();
				return result;
			}

			return result;
		}

		/// <summary>
		/// Keeps pairs whose element is in the current selection. Run after elements are resolved;
		/// if that throws, no pair is kept.
		/// </summary>
		private static List<ElementPair> FilterSelection(List<ElementPair> items, CutDocumentManager coCoreDocH)
		{
			try
			{
				// Example: if the selection ids are 5 and 9 and the pairs hold elements 5 and 7,
				// only the pair holding element 5 is kept.
				var selectedIds = coCoreDocH.ActiveUiDocument.Selection.GetElementIds().ToList();
				return items.FindAll(x => selectedIds.Any(id => x.oElement.Id == id));
			}
			catch (Exception ex)
			{
				Logger.WriteLine("Unexpected error during insert deletion from selection by filtering selected", ex);
			}
			return new List<ElementPair>();
		}

		/// <summary>
		/// Keeps pairs whose element is visible in the active view, limited to the categories
		/// present in the list. On any error no pair is kept.
		/// </summary>
		private static List<ElementPair> FilterVisible(List<ElementPair> items, CutDocumentManager coCoreDocH)
		{
			try
			{
				var insertsProvider = ByDocumentInfoProvider.Create(new[] { coCoreDocH.CurrentProjectDocumentInfo })
					.ForCategories(items.Select(x => x.oElement.Category).Distinct().ToList())
					.ByView(coCoreDocH.ActiveView);

				// Provide() sits inside the lambda, so the view query runs again for each pair.
				// Kept pairs stay in their original order.
				return items.FindAll(x => insertsProvider.Provide().Any(bim => x.oElement.Id == bim.E.Id));
			}
			catch (Exception ex)
			{
				Logger.WriteLine("Unexpected error during visible insert deletion by filtering selected", ex);
			}
			return new List<ElementPair>();
		}
	}
}
