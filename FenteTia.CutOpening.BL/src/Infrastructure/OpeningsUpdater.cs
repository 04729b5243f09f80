/*
 * Applies or reverts detected changes on interference results, handing them one at a time to an
 * ItemUpdater while a progress dialog shows progress and offers cancel. Create requires the master
 * parser first; the schema, persist rule and updater are set through optional calls afterward. For
 * each item, ProceedUpdate drops results marked deleted and turns results with no analysis
 * subcategories into a fresh inserted result. It then runs the persist rule on each kept result
 * and collects it. UpdateExistingInsertByImport reverts a single result through the same updater.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Infrastructure;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.PersistanceUtils;

namespace FenteTia.CutOpening.BL.Infrastructure
{
	public class OpeningsUpdater : ISetMasterElementParsingController<OpeningsUpdater>,
	                               IRequiredFieldSetter<MasterElementParsingController, OpeningsUpdater>
	{
		DocumentContainer                               _docH;
		MasterElementParsingController                  _masterElementParser;
		/// <summary>
		/// May stay null; it is invoked with a null-conditional call, so persistence is skipped
		/// when it is unset.
		/// </summary>
		IInterferenceItemProcessing                     _persitItemRule;
		GeneralElementSchema<InterferenceResultDto> _externalStorageSchema;
		public IProgressReportService ProgressReportService { get; set; } = EmptyProgressReporter.Empty;
		/// <summary>
		/// Defaults to a no-op updater so Apply and Undo calls work without UsingRules.
		/// </summary>
		ItemUpdater _processing = DoNothingUpdater.Empty;

		OpeningsUpdater( DocumentContainer docH )
		{
			_docH = docH;
		}

		public static ISetMasterElementParsingController<OpeningsUpdater> Create( DocumentContainer docH )
		{
			return new OpeningsUpdater( docH );
		}

		public OpeningsUpdater Set( MasterElementParsingController masterParser )
		{
			_masterElementParser = masterParser;
			return this;
		}

		public OpeningsUpdater Set( GeneralElementSchema<InterferenceResultDto> externalStorageSchema )
		{
			_externalStorageSchema = externalStorageSchema;
			return this;
		}

		public OpeningsUpdater Set( IInterferenceItemProcessing persistItemRule )
		{
			_persitItemRule = persistItemRule;
			return this;
		}

		public OpeningsUpdater UsingRules( ItemUpdater processing )
		{
			_processing = processing;
			return this;
		}

		public List<IInterferenceResult> AgreeWithChanges( List<IInterferenceResult> items )
		{
			return ProceedUpdate( items, UpdateAction.Apply );
		}

		public List<IInterferenceResult> UndoChanges( List<IInterferenceResult> items )
		{
			return ProceedUpdate( items, UpdateAction.Undo );
		}

		/// <summary>
		/// Shared by AgreeWithChanges and UndoChanges; the action picks both the dialog title and
		/// the updater method.
		/// </summary>
		List<IInterferenceResult> ProceedUpdate( List<IInterferenceResult> items, UpdateAction action )
		{
			int itemsCount = items.Count;


			// The property has a public setter and may be null, hence the null-conditional calls
			// throughout.
			ProgressReportService?.Show( "", "" );

			switch( action )
			{
				case UpdateAction.Apply:
				{
					ProgressReportService?.SetTitle( CutOpeningMui.GetString( "globalCaptionApplyingChanges", "Applying Changes" ) + "...");
					break;
				}
				case UpdateAction.Undo:
				{
					ProgressReportService?.SetTitle( CutOpeningMui.GetString( "globalCaptionRevertingChanges", "Reverting Changes" ) + "..." );
					break;
				}
			}

			// Progress counts input items, one step per item, however many results an item yields.
			ProgressReportService?.ProgressInit( itemsCount );
			ProgressReportService?.ShowCancelButton();

			int index = 0;
			var resultOfApply = new List<IInterferenceResult>();

			string messageProcessingElements = CutOpeningMui.GetString( "messageProcessingElements", "");
			foreach( var item in items )
			{
				// Cancellation is checked before each item; results from items already processed
				// are still returned, and the remaining items are neither processed nor returned.
				// A null service counts as not cancelled.
				if( ProgressReportService?.WasTerminatedByUser() ?? false )
				{
					break;
				}

				// For an action other than Apply or Undo this stays empty, so the item adds
				// nothing.
				var result = new List<IInterferenceResult>();
				switch( action )
				{
					case UpdateAction.Apply:
					{
						result = _processing.Apply( new List<IInterferenceResult> { item } );
						break;
					}
					case UpdateAction.Undo:
					{
						result = _processing.Undo( new List<IInterferenceResult> { item } );
						break;
					}
				}

				foreach( var interferenceResult in result )
				{
					if( interferenceResult.AnalysisResult.IsDeleted() )
					{
						continue;
					}

					// The replacement happens before the persist rule runs, so the persisted state
					// matches the returned one.
					if( interferenceResult.AnalysisResult.AllSubCategories.IsEmpty() )
					{
						interferenceResult.AnalysisResult = AnalysisResult.CreateInserted();
					}

					_persitItemRule?.Process( interferenceResult );
					resultOfApply.Add( interferenceResult );
				}

				index++;
				// The format receives the 1-based index and the total, e.g. 2 and 5 for the second
				// of five items.
				ProgressReportService?.SetComment( string.Format( messageProcessingElements, index, itemsCount ) );
				ProgressReportService?.ProgressNext();
			}

			// Breaking out on cancel still reaches these calls, so the dialog is reset and hidden.
			ProgressReportService?.Reset();
			ProgressReportService?.Hide();

			return resultOfApply;
		}

		/// <summary>
		/// Returns null when the updater returns null or an empty list. Unlike ProceedUpdate, it
		/// does not filter deleted results and does not run the persist rule.
		/// </summary>
		public IInterferenceResult UpdateExistingInsertByImport( IInterferenceResult clash )
		{
			var revertedItems = _processing.Undo( new List<IInterferenceResult>(){ clash } );
			if( revertedItems == null )
			{
				return null;
			}

			return revertedItems.FirstOrDefault();
		}
	}
}
