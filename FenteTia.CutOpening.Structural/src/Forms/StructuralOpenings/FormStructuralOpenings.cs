/*
 * Hosts a UcBidDataCO grid of element pairs and drives inserting, updating, joining and unjoining
 * structural openings in the Revit document behind it. Each button or menu handler gathers pairs
 * from grid rows and passes the work to TaskExecutor with the modeless domain name. Each task
 * edits the model, commits, checks the pairs after commit, then refreshes the grid, the in-memory
 * pair list and the pairs stored in the document. Transactions and transaction groups are opened
 * and closed here only when FormDialogType is Modal. Window position, size and splitter distance
 * are kept in static fields, so they carry over to the next instance in the same process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using FenteTia.Common.Excecutors.AppDomainBasedStatic;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.FailureHandling;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Models.Collections;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.OpeningUtils;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Services.TableBuilderHelper;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Global;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Common.Controls.Modify2.SideBar;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpenings;

public class FormStructuralOpenings:
	Form,
	IF1Help
{
	/// <summary>
	/// Shared by all instances. SetPosition and InitializeColorLegendControl treat _locationX == 0
	/// as "no position saved yet".
	/// </summary>
	private static int _locationX;
	private static int _locationY;
	/// <summary>
	/// Public and static, so other code can read or set the last saved form size.
	/// </summary>
	public static int height;
	public static int width;

	/// <summary>
	/// Splitter distance of the tree/grid split container, saved on closing and restored on load.
	/// </summary>
	private static int _splitterDistance;

	private IContainer components;

	/// <summary>
	/// With Modal, this form starts and commits its own transactions and group. With any other
	/// value, every StartTransaction/Commit call in this class is skipped.
	/// </summary>
	public FormDialogType FormDialogType = FormDialogType.Modal;

	/// <summary>
	/// Grid/tree control that owns the rows, COData (document manager, inserted pairs, config) and
	/// the table-refresh methods used by every action.
	/// </summary>
	public UcBidDataCO bidData;

	public FormStructuralOpenings()
	{
		// bidData is created inside InitializeComponent, so this call must come before the
		// CancelClick subscription below.
		InitializeComponent();
		if (!base.DesignMode)
		{
			bidData.CancelClick += bidData_CancelClick;
		}
	}

	/// <summary>
	/// A ToolStripDropDownItem sender (a context-menu entry) limits the run to the selected rows.
	/// Any other sender, including null, processes every cutting-element row.
	/// </summary>
	public virtual void buttonProceed_Click(object sender, EventArgs e)
	{
		List<DataGridViewRow> rowsToProceed = null;
		if (sender != null && sender is ToolStripDropDownItem)
		{
			rowsToProceed = bidData.CollectSelectedCuttingElementRows();
		}
		else
		{
			rowsToProceed = bidData.CollectCuttingElementRows();
		}

		// Nothing is queued when no rows were collected.
		if (!rowsToProceed.IsNullOrEmpty())
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => { InsertModifyOpening(rowsToProceed); }, StructuralOpeningsShowManger.ModelessDomainName);
		}
	}

	private void InsertModifyOpening(List<DataGridViewRow> rowsToProceed, bool isShowForm = false)
	{
		if (rowsToProceed.IsNullOrEmpty()) return;

		// The group wraps the first transaction, the save transaction and the auto-join
		// transactions, so that all of them end in the one CommitTransactionGroup call on the
		// success path.
		if (this.FormDialogType == FormDialogType.Modal)
		{
			bidData.COData.DocManager.DocH.StartTransactionGroup(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
		}

		if (this.FormDialogType == FormDialogType.Modal)
		{
			bidData.COData.DocManager.DocH.StartTransaction(Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
		}

		// If the window/door opening families cannot be loaded, the run stops. The early-exit
		// paths close the transaction and group with true, while the success path passes false.
		bool loaded = CutDocumentManager.LoadWindowDoorOpeningFamilies(bidData.COData.DocManager.DocH.CurrentProjectDocument);


		if (!loaded)
		{
			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(true, false);
			}

			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransactionGroup(true);
			}
			ProgressUtilities.Hide();
			return;
		}

		// These counters only feed the final status message. They are separate from the pair lists
		// built below.
		int newInsertedOpenings = 0;
		int openingsForUnjoin = 0;
		int unjoinedOpenings = 0;
		int updatedOpenings = 0;



		var elementPairs = rowsToProceed.ExtractElementPairs();
		if (elementPairs.IsNullOrEmptyIList())
		{
			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(true, false);
				bidData.COData.DocManager.DocH.CommitTransactionGroup(true);
			}
			ProgressUtilities.Hide();
			return;
		}

		FamilySymbol selectedFamilySymbol = null;
		// A family symbol is asked for only when at least one pair is to be added. Cancelling the
		// prompt aborts the whole run, including updates and unjoins. When no pair is an Add, null
		// is passed to InsertUpdateStructuralOpening.
		if (elementPairs.Any(x => x.PairStateType == ElementChangeType.Add))
		{
			selectedFamilySymbol = ModelDataAnalyzerOld.PromptToSelectFamilySymbolForStructuralOpening(bidData.COData.DocManager.DocH.UiApp);

			if (selectedFamilySymbol == null)
			{
				if (this.FormDialogType == FormDialogType.Modal)
				{
					bidData.COData.DocManager.DocH.CommitTransaction(true, false);
					bidData.COData.DocManager.DocH.CommitTransactionGroup(true);
				}
				ProgressUtilities.Hide();
				return;
			}
		}

		var resultOpenings = new List<ElementPair>();
		var insertedPairs = new List<ElementPair>();
		var updatedPairs = new List<ElementPair>();

		ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle", ""), true);
		// The progress total and the "i of N" text both use the row count, while the loop runs
		// over the extracted pairs.
		ProgressUtilities.InitCounter(rowsToProceed.Count);

		for (int i = 0; i < elementPairs.Count; i++)
		{
			ProgressUtilities.SetStatus(string.Format(CutOpeningMui.GetString("messageProcessingElements", ""), i+1, rowsToProceed.Count));
			var elementPair = elementPairs[i];

			// Null pairs are skipped but still advance the progress counter, so the bar keeps step
			// with the loop.
			if (elementPair == null)
			{
				ProgressUtilities.IncrementProgressCounter();
				continue;
			}

			// Unjoin pairs never reach InsertUpdateStructuralOpening. Each resulting pair marked
			// Delete is treated as an update, and every other result is counted as a new
			// insertion.
			if (elementPair.PairStateType == ElementChangeType.Unjoin)
			{

				openingsForUnjoin++;

				var unjoinResult = JoineryUtils.UnjoinStructuralOpening(bidData.COData, elementPair);

				if (!unjoinResult.IsNullOrEmptyIList())
				{
					// unjoinedOpenings counts only source pairs whose element is gone after the
					// unjoin. openingsForUnjoin counts every unjoin attempt, and the two become
					// the pair of numbers in the unjoin message.
					if (elementPair.oElement == null)
					{
						unjoinedOpenings++;
					}

					resultOpenings.AddRange(unjoinResult);

					foreach (var result in unjoinResult)
					{
						if (result.PairStateType == ElementChangeType.Delete)
						{
							updatedPairs.Add(result);
						}
						else
						{
							newInsertedOpenings++;
							insertedPairs.Add(result);
						}
					}
				}

				ProgressUtilities.IncrementProgressCounter();
				continue;
			}

			ElementChangeTypeResult elementPairChangeResult = ElementChangeTypeResult.None;
			// The ref argument reports whether the pair was Updated or Inserted. Any other result
			// still puts the pair in resultOpenings, but it is not counted in either total.
			bool inserted = elementPair.InsertUpdateStructuralOpening(bidData.COData, selectedFamilySymbol, ref elementPairChangeResult);

			if (inserted)
			{
				resultOpenings.Add(elementPair);

				switch (elementPairChangeResult)
				{
					case ElementChangeTypeResult.Updated:
						updatedOpenings++;
						updatedPairs.Add(elementPair);
						break;

					case ElementChangeTypeResult.Inserted:
						newInsertedOpenings++;
						insertedPairs.Add(elementPair);
						break;
				}
			}

			ProgressUtilities.IncrementProgressCounter();
		}

		// When nothing was updated or inserted, the else branch closes the transaction and group
		// with true, as the early exits do, and no message is shown.
		if (!updatedPairs.IsNullOrEmptyIList() || !insertedPairs.IsNullOrEmptyIList())
		{
			// The model is regenerated before the optional bottom-offset step, which then runs on
			// every result pair, unjoin results included.
			bidData.COData.DocManager.DocH.RegenerateWithRefreshActiveView();


			if(bidData.COData?.StructuralOpeningsInsertionConfig?.ExpansionSettings?.ExtendOpeningToStructuralWallsBase == true)
			{
			resultOpenings.ForEach(x=>x.CalculateAndSetBottomOffset(x.oElement));
			}


			if (this.FormDialogType == FormDialogType.Modal)
			{
				// The pairs are checked only after this commit. Grid and storage updates happen in
				// a later, separate transaction.
				bidData.COData.DocManager.DocH.CommitTransaction(false, false);
			}
	
			// updatedResult (all results after the check) drives the grid and storage refresh. The
			// checked insert list supplies the first number of the insert message. The third
			// call's return value is not used, and updatedPairs.Count supplies the first number of
			// the update message.
			var updatedResult = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(resultOpenings, false);
			var intertedResult = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(insertedPairs, false);
			ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(updatedPairs, false);
			int updatedFamilyResult = 0;
			if (!insertedPairs.IsNullOrEmptyIList())
				updatedFamilyResult = intertedResult.Count;

			var resultIfcFamiliesResult = 0;
			if (!updatedPairs.IsNullOrEmptyIList())
				resultIfcFamiliesResult = updatedPairs.Count;

			if (!updatedResult.IsNullOrEmpty())
			{
				try
				{
					// Exceptions from FindStructuralChanges are swallowed, so the grid refresh and
					// the save still run.
					updatedResult.ForEach(x => x.FindStructuralChanges(bidData.COData.DocManager));
				}
				catch
				{
				}

				bidData.UpdateDataTableAfterInsert(updatedResult);
				if (this.FormDialogType == FormDialogType.Modal)
				{
					bidData.COData.DocManager.DocH.StartTransaction(Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
				}

				// Only pairs whose state is None after the check are written to document storage.
				// All checked pairs go to UpdateInsertedElementPairs.
				if(updatedResult.Any(x => x.PairStateType == ElementChangeType.None))
				{
					var allUnchangedElementPairs = updatedResult.FindAll(x => x.PairStateType == ElementChangeType.None);
					StructuralElementPairCollection.SaveElementPairs(bidData.COData.DocManager.DocH.CurrentProjectDocument, allUnchangedElementPairs);
				}

				bidData.COData.UpdateInsertedElementPairs(updatedResult);

				if (this.FormDialogType == FormDialogType.Modal)
				{
					bidData.COData.DocManager.DocH.CommitTransaction(false, false);
				}
			}


			int autoJoinResult = 0;

			// When joins between doors and windows are allowed, one pass covers both categories.
			// Otherwise windows and doors are joined in separate passes and their counts are
			// added.
			if (bidData.COData?.StructuralOpeningsInsertionConfig?.JoinerySettings?.AutoJoinStructuralOpenings == true)
			{
				if (bidData.COData.StructuralOpeningsInsertionConfig.JoinerySettings.AllowJoinBetweenDoorAndWindowOpenings)
				{
					autoJoinResult = AutoJoinOpenings(new List<long>() { (long)BuiltInCategory.OST_Windows, (long)BuiltInCategory.OST_Doors });
				}
				else
				{
					autoJoinResult = AutoJoinOpenings(new List<long>() { (long)BuiltInCategory.OST_Windows });
					autoJoinResult += AutoJoinOpenings(new List<long>() { (long)BuiltInCategory.OST_Doors });
				}
			}

			if (this.FormDialogType == FormDialogType.Modal)
			{
				// The group is committed only after auto-join, so the auto-join transactions fall
				// inside it.
				bidData.COData.DocManager.DocH.CommitTransactionGroup(false);
			}

		

			ProgressUtilities.Hide();

			// Each nonzero counter adds one line. For example, updatedOpenings = 2 and
			// newInsertedOpenings = 3 give two lines joined by "\n", and the later unjoin and join
			// lines are skipped while their counters are 0.
			string statusMessage = "";
			if (updatedOpenings != 0)
			{
				statusMessage += string.Format(CutOpeningMui.GetString("messageUpdatedOpenings","") , resultIfcFamiliesResult, updatedOpenings);
			}

			if (newInsertedOpenings != 0)
			{
				if (!string.IsNullOrWhiteSpace(statusMessage))
				{
					statusMessage += "\n";
				}

				statusMessage += string.Format(CutOpeningMui.GetString("messageInsertOpenings", ""), updatedFamilyResult, newInsertedOpenings);
			}

			if (unjoinedOpenings != 0)
			{
				if (!string.IsNullOrWhiteSpace(statusMessage))
				{
					statusMessage += "\n";
				}

				statusMessage += string.Format(CutOpeningMui.GetString("messageUnjoinedOpenings", ""), unjoinedOpenings, openingsForUnjoin);
			}

			if (autoJoinResult != 0)
			{
				if (!string.IsNullOrWhiteSpace(statusMessage))
				{
					statusMessage += "\n";
				}

				statusMessage += string.Format(CutOpeningMui.GetString("messageJoinedOpenings", ""), autoJoinResult);
			}

			// With every counter at zero, a "no openings updated" text is shown with a null
			// caption instead of the component name.
			if (string.IsNullOrWhiteSpace(statusMessage))
			{
				statusMessage = CutOpeningMui.GetString("messageNoOpeningWereUpdated", "");
				ProgressUtilities.Hide();
				MessageBoxService.Show(statusMessage, null, MessageDialogResult.OK, MessageDialogIcon.Information, null);
			}
			else
			{
				ProgressUtilities.Hide();
				MessageBoxService.Show(statusMessage, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageDialogResult.OK, MessageDialogIcon.Information, null);
			}
		}
		else
		{
			if (FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(true, false);
			}

			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransactionGroup(true);
			}
		}
		// Reached by the success, else and loop-completion paths alike.
		ProgressUtilities.Hide();
	}

	/// <summary>
	/// Prepares every inserted window/door pair of the given category ids, joins them grouped by
	/// host, then validates, saves and refreshes the results. Returns the number of pairs joined in
	/// this pass; the count from a recursive pass is not added to it.
	/// </summary>
	private int AutoJoinOpenings(List<long> autoJoinOpeneingCategories)
	{

		int autoJoinResult = 0;
		try
		{

			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.StartTransaction(Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
			}

			// A null bidData, COData or InsertedPairs gives an empty loop. Pairs that have no
			// window/door element or are outside the categories are skipped.
			foreach (var elementPair in bidData?.COData?.InsertedPairs ?? new List<ElementPair>())
			{
				if (bidData.COData.DocManager.DocH.GetWindowDoor(elementPair) == null) continue;
				if (!autoJoinOpeneingCategories.Any(x => x == elementPair.oElement.Category.Id.IntOrLong())) continue;

				// Width runs along the instance's hand orientation. Height is the cross product of
				// hand and facing orientation, which is perpendicular to both.
				elementPair.WidthVector = new XYZPoint((elementPair.oElement as FamilyInstance)?.HandOrientation);
				elementPair.HeightVector = new XYZPoint(VectorUtils.GetCrossProduct((elementPair.oElement as FamilyInstance)?.HandOrientation, (elementPair.oElement as FamilyInstance)?.FacingOrientation));

				// The pair and each of its sub-pairs get the same joinery data, built from the
				// configured AutoJoinDistance and the AutoJoinStructuralOpenings flag.
				elementPair.JoinerySettings = new JoineryData(0, bidData.COData.StructuralOpeningsInsertionConfig.JoinerySettings.AutoJoinDistance,bidData.COData.StructuralOpeningsInsertionConfig.JoinerySettings.AutoJoinStructuralOpenings);
				if (!elementPair.SubElementPairs.IsNullOrEmpty())
				{
					foreach (var subelement in elementPair.SubElementPairs)
					{
						subelement.JoinerySettings = new  JoineryData(0, bidData.COData.StructuralOpeningsInsertionConfig.JoinerySettings.AutoJoinDistance, bidData.COData.StructuralOpeningsInsertionConfig.JoinerySettings.AutoJoinStructuralOpenings);
					}
				}




			}

			// The same window/door and category filter as the loop above picks the pairs passed to
			// the grouped join.
			var updateResult = JoineryUtilsByConfig.AutoJointOpeningsWithGroupingByHost(JoineryType.AutoStruct, bidData.COData.DocManager, bidData.COData.InsertedPairs.FindAll(x => bidData.COData.DocManager.DocH.GetWindowDoor(x) != null && autoJoinOpeneingCategories.Any(catId => catId == x.oElement.Category.Id.IntOrLong())));

			if (!updateResult.IsNullOrEmpty())
			{
				if(bidData.COData?.StructuralOpeningsInsertionConfig?.ExpansionSettings?.ExtendOpeningToStructuralWallsBase == true)
				{
				updateResult.ForEach(x => x.CalculateAndSetBottomOffset(x.oElement));
				}


				if (this.FormDialogType == FormDialogType.Modal)
				{
					bidData.COData.DocManager.DocH.CommitTransaction(false, false);
				}

				var updatedResult = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(updateResult, false);
				if (!updatedResult.IsNullOrEmpty())
				{

				// The bottom offset is applied a second time, now to the pairs that passed the
				// post-commit check.
				if(bidData.COData?.StructuralOpeningsInsertionConfig?.ExpansionSettings?.ExtendOpeningToStructuralWallsBase == true)
				{
				updatedResult.ForEach(x=>x.CalculateAndSetBottomOffset(x.oElement));
				}



					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.StartTransaction(Text, new FailureHandlingPreprocessor(bidData.COData.DocManager.DocH.UiApp));
					}

					bidData.UpdateDataTableAfterInsert(updatedResult);
					StructuralElementPairCollection.SaveElementPairs(bidData.COData.DocManager.DocH.CurrentProjectDocument, updatedResult);
					bidData.COData.UpdateInsertedElementPairs(updatedResult);
					autoJoinResult = updatedResult.Count;

					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.CommitTransaction(false, false);
					}

					// While another join loop is reported as needed, the whole pass repeats on the
					// refreshed inserted pairs. Each pass opens and commits its own transactions.
					if (JoineryUtilsByConfig.CheckIfAdditionalJoinLoopIsNeeded(
							bidData.COData.InsertedPairs.FindAll(x => bidData.COData.DocManager.DocH.GetWindowDoor(x) != null && autoJoinOpeneingCategories.Any(catId => catId == x.oElement.Category.Id.IntOrLong()))
						))
					{
						AutoJoinOpenings(autoJoinOpeneingCategories);
					}
				}
			}
			else
			{
				// No joins resulted, so the transaction is closed with true, as the failure paths
				// do.
				if (this.FormDialogType == FormDialogType.Modal)
				{
					bidData.COData.DocManager.DocH.CommitTransaction(true, false);
				}
			}
		}
		catch
		{
			// Any exception closes the open transaction with true and returns the count reached so
			// far, 0 or this pass's count.
			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(true, false);
			}
		}

		return autoJoinResult;
	}

	/// <summary>
	/// Discards the cached pairs and rebuilds them from the model. When extraction returns false or
	/// finds no pairs, the table and tree are left as they were.
	/// </summary>
	public virtual void buttonRecheck_Click(object sender, EventArgs e)
	{
		bidData.COData.InsertedPairs = null;

		if (bidData.COData.ExtractStructuralPairs())
		{
			if (!bidData.COData.InsertedPairs.IsNullOrEmpty())
				bidData.COData.DefineStructuralOpeningsElementChanges(bidData.COData.InsertedPairs);

			if (!bidData.COData.InsertedPairs.IsNullOrEmptyIList())
			{
				bidData.BidDataHolder.AllElements = bidData.COData.InsertedPairs.ConvertElementPairsToElementInfoCSList(bidData.COData.DocManager.DocH.CurrentProjectDocument);
				bidData.BidDataHolder.BuildTable(false, false);

				bidData.UpdateTree();
			}
		}
	}

	public void bidData_CancelClick(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// The saved position and size are restored before the form is first shown.
	/// </summary>
	private void FormInsertModifyOpenings_Load(object sender, EventArgs e)
	{
		SetPosition();
	}

	/// <summary>
	/// The current position, size and splitter distance are saved for the next instance.
	/// </summary>
	private void FormInsertModifyOpenings_FormClosing(object sender, FormClosingEventArgs e)
	{
		SavePosition();
	}

	/// <summary>
	/// The selection is widened to every row that shares a pair GUID with a selected row. Only
	/// window and door elements that carry pair data are joined, and exceptions while gathering
	/// them only hide the progress window.
	/// </summary>
	public void JoinOpenings_Click(object sender, EventArgs e)
	{

		List<ElementPair> pairs = null;
		try
		{
			var selectedRows = DgvUtils.GetSelectedRows(bidData.dataGridView);
			if (!selectedRows.IsNullOrEmpty())
			{
                var selected_pair_guids = selectedRows.GetDistinctPairGuids();
                selectedRows = bidData.CollectCuttingElementRowsByPairGuids(selected_pair_guids);

				if (!selectedRows.IsNullOrEmpty())
				{
					var elementInfos = selectedRows.GetGridViewRowsElementInfos();

					if (!selectedRows.IsNullOrEmpty())
					{
						pairs = elementInfos.FindAll(x => x.AdditionalData != null
								&& (x.Element?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows
									|| x.Element?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors))
							.Select(x => x.AdditionalData).Cast<ElementPair>().ToList();
						if (!pairs.IsNullOrEmpty())
						{
							TaskExecutor.ExecuteTaskModalOrModless(() => { JoinOpenings_Task(pairs); }, StructuralOpeningsShowManger.ModelessDomainName);
						}
					}
				}
			}
		}
		catch
		{
			ProgressUtilities.Hide();
		}
	}

	/// <summary>
	/// Joins the pairs into one new pair. It is stored and shown only when its element has a valid
	/// id. Exceptions after the commit are swallowed so the progress window still closes. These
	/// transactions are started without the failure preprocessor used in InsertModifyOpening.
	/// </summary>
	private void JoinOpenings_Task(List<ElementPair> pairs)
	{
		if (!pairs.IsNullOrEmpty())
		{
			ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle", ""), true);

			if (FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.StartTransaction(Text);
			}

			var newPair = JoineryUtils.JoinWindowDoorOpenings(bidData.COData.DocManager, pairs);
			bidData.COData.DocManager.DocH.RegenerateWithRefreshActiveView();

			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(false, false);
			}

			try
			{
				if (newPair.oElement != null && newPair.oElement.Id != ElementId.InvalidElementId)
				{
					var insertedPairs = new List<ElementPair>() { newPair };
					bidData.COData.UpdateInsertedElementPairs(insertedPairs);
					bidData.UpdateDataTableAfterInsert(insertedPairs);

					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.StartTransaction(Text);
					}

					StructuralElementPairCollection.SaveElementPairs(bidData.COData.DocManager.DocH.CurrentProjectDocument, insertedPairs);

					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.CommitTransaction(false, false);
					}
				}
			}
			catch
			{ }
			ProgressUtilities.Hide();
		}
	}

	/// <summary>
	/// Only pairs that have sub-pairs, that is previously joined openings, are passed on to be
	/// unjoined.
	/// </summary>
	public void UnjointOpenings_Click(object sender, EventArgs e)
	{

		List<ElementPair> pairs = null;
		try
		{
			var selectedRows = DgvUtils.GetSelectedRows(bidData.dataGridView);
			if (!selectedRows.IsNullOrEmpty())
			{
                var selected_pair_guids = selectedRows.GetDistinctPairGuids();
                selectedRows = bidData.CollectCuttingElementRowsByPairGuids(selected_pair_guids);

				if (!selectedRows.IsNullOrEmpty())
				{
					var elementInfos = selectedRows.GetGridViewRowsElementInfos();

					if (!selectedRows.IsNullOrEmpty())
					{
						pairs = elementInfos.Where(x => x.AdditionalData != null && !(x.AdditionalData as ElementPair).SubElementPairs.IsNullOrEmptyIList()).Select(x => x.AdditionalData).Cast<ElementPair>().ToList();
						if (!pairs.IsNullOrEmpty())
						{
							TaskExecutor.ExecuteTaskModalOrModless(() => { UnjoinOpenings_Task(pairs); }, StructuralOpeningsShowManger.ModelessDomainName);
						}
					}
				}
			}
		}
		catch
		{
			ProgressUtilities.Hide();
		}
	}

	/// <summary>
	/// Mirrors JoinOpenings_Task, but every checked unjoin result is stored and shown, not just one
	/// new pair.
	/// </summary>
	private void UnjoinOpenings_Task(List<ElementPair> pairs)
	{
		if (!pairs.IsNullOrEmpty())
		{
			ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle", ""), true);

			if (FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.StartTransaction(Text);
			}

			var unjoinResult = JoineryUtils.UnjoinStructuralOpenings(bidData.COData, pairs);
			bidData.COData.DocManager.DocH.RegenerateWithRefreshActiveView();

			if (this.FormDialogType == FormDialogType.Modal)
			{
				bidData.COData.DocManager.DocH.CommitTransaction(false, false);
			}

			try
			{
				var updatedResult = ModelDataAnalyzerOld.CheckPairsForInvalidAfterTransactionCommit(unjoinResult, false);
				if (!updatedResult.IsNullOrEmpty())
				{
					bidData.COData.UpdateInsertedElementPairs(updatedResult);
					bidData.UpdateDataTableAfterInsert(updatedResult);

					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.StartTransaction(Text);
					}

					StructuralElementPairCollection.SaveElementPairs(bidData.COData.DocManager.DocH.CurrentProjectDocument, updatedResult);

					if (this.FormDialogType == FormDialogType.Modal)
					{
						bidData.COData.DocManager.DocH.CommitTransaction(false, false);
					}
				}
			}
			catch
			{ }
			ProgressUtilities.Hide();
		}
	}
	private void SavePosition()
	{

		_locationX = Location.X;
		_locationY = Location.Y;
		height = base.Height;
		width = base.Width;
		// Any exception while reading the splitter distance is ignored, so the position and size
		// are still saved.
		try { _splitterDistance = bidData.splitContainerTreeAndDataGridView.SplitterDistance; } catch { }
	}

	private void SetPosition()
	{
		// A saved X of 0 counts as "nothing saved". The form then opens at (100, 100) with its
		// designer size, even if it was last closed at X = 0.
		if (_locationX != 0)
		{
			Location = new Point(_locationX, _locationY);
			Size = new Size(width, height);
			// Any exception while setting the splitter distance is ignored, so the restored
			// position and size still apply.
			try { bidData.splitContainerTreeAndDataGridView.SplitterDistance = _splitterDistance; } catch { }
		}
		else
		{
			Location = new Point(100, 100);
		}
	}

	public void OpenHelp(object sender, HelpEventArgs hlpevent)
	{
		AppDomainUtils.ConfigAppDomain.ShowHelp();
	}


	/// <summary>
	/// Turns off all grid commands and element selection in the project, then colours the cells.
	/// Failures in the first two steps are ignored, so colouring still happens.
	/// </summary>
	protected virtual void FormHtmlReader_Shown(object sender, EventArgs e)
	{
		try
		{
			if (bidData.CommandsController != null)
			{
				bidData.CommandsController.EnableAllCommands(false);
			}
		}
		catch { };

		try
		{
			if (bidData._elementViewControl != null)
			{
				bidData._elementViewControl.SelectElementsInProject(false);
			}
		}
		catch { };

		bidData.ColorCells();
	}

	/// <summary>
	/// Adds a colour legend to the control's "tableLayoutPanelMainControl" cell (0, 0). On a first
	/// opening the form is widened to fit the legend. For example, a panel 400 px wide with three
	/// 150 px items gives 3 × (150 + 6) = 468 px, so the form grows by 68 px. Any exception leaves
	/// the form without a legend.
	/// </summary>
	internal void InitializeColorLegendControl()
	{
		try
		{
			var tableLayoutPanelToFill = GuiControlUtils.GetControlByName(bidData, "tableLayoutPanelMainControl") as TableLayoutPanel;

			if (tableLayoutPanelToFill != null)
			{
				var legendControl = new ColorsLegendBase();
				legendControl.Dock = DockStyle.Fill;
				legendControl.InitializeDefaultColors();
				legendControl.InitializeAdditionalColors(GlobalParametersOpenings.LegendColorValues());
				tableLayoutPanelToFill.Controls.Add(legendControl, 0, 0);

				if (FormStructuralOpenings._locationX == 0 && legendControl.flowLayoutPanelColorValues.Controls.Count > 0)
				{
					int itemWidthAvalible = legendControl.flowLayoutPanelColorValues.Width;
					int countedWidth = 0;
					for (int i = 0; i < legendControl.flowLayoutPanelColorValues.Controls.Count; i++)
					{
						countedWidth = countedWidth + legendControl.flowLayoutPanelColorValues.Controls[i].Width + 6;
					}

					if (countedWidth > itemWidthAvalible)
					{
						this.Width = this.Width - itemWidthAvalible + countedWidth;
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// StartPosition is Manual, so the Location set here and in SetPosition is used as given.
	/// COData and the other data members start as null and must be assigned before any action runs.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStructuralOpenings));
		bidData = new Controllers.UcBidDataCO();
		SuspendLayout();
		// 
		// bidData
		// 
		bidData.AllowMultiCategory = true;
		bidData.COData = null;
		bidData.CONFIG = null;
		bidData.Dock = DockStyle.Fill;
		bidData.DocumentHolder = null;
		bidData.GroupFields = null;
		bidData.ITreeViewController = null;
		bidData.Location = new Point(6, 6);
		bidData.Margin = new Padding(15);
		bidData.Name = "bidData";
		bidData.Size = new Size(919, 340);
		bidData.TabIndex = 0;
		bidData.TreeRows = null;
		bidData.TreeViewRootName = null;
		// 
		// FormStructuralOpenings
		// 
		AutoScaleDimensions = new SizeF(6F, 13F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new Size(931, 352);
		Controls.Add(bidData);
		Icon = ((Icon)(resources.GetObject("$this.Icon")));
		Location = new Point(100, 100);
		MinimumSize = new Size(603, 184);
		Name = nameof(FormStructuralOpenings);
		Padding = new Padding(6);
		StartPosition = FormStartPosition.Manual;
		Text = $"Insert/Modify Openings";
		FormClosing += FormInsertModifyOpenings_FormClosing;
		Load += FormInsertModifyOpenings_Load;
		Shown += FormHtmlReader_Shown;
		ResumeLayout(false);

	}
}
