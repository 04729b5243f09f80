/*
 * Places opening family instances for interference results and runs a follow-up processing step on
 * each placed insert. It is built with a document container and a master parser, and Using can set
 * the processing step, which defaults to doing nothing. InsertOpenings walks a copy of the list
 * with progress and cancel support. It passes each item to InsertOpening, which asks the parser
 * for insertion data. The second overload validates that data, finds the family symbol, creates
 * the instance, sets dimensions, binds the new element, marks the item as inserted and runs the
 * processing step. Failures are written to the item's AnalysisResult, and the same item object is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.GeometryAnalyzer;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.BL.Infrastructure 
{

	/// <summary>
	/// Use this class to insert openings and process inserts after opening insertion
	/// 
	/// 1) initialize with document and parser in constructor
	/// 2) set processing interface with Using
	/// 
	/// </summary>
	public partial class OpeningsBuilder
	{
		private readonly DocumentContainer _docH;
		private readonly MasterElementParsingController _masterParser;

		public IProgressReportService ProgressReportService { get => _progressReportService; set => _progressReportService = value; }
		private IProgressReportService _progressReportService = EmptyProgressReporter.Empty;


		/// <summary>
		/// DoNothing.Empty as the default lets InsertOpening call Process without a null check.
		/// </summary>
		private IInterferenceItemProcessing _processing = DoNothing.Empty;

		public OpeningsBuilder(DocumentContainer docH, MasterElementParsingController coParser)
		{
			_docH = docH;
			_masterParser = coParser;
		}

		public OpeningsBuilder Using(IInterferenceItemProcessing processing)
		{
			_processing = processing;
			return this;
		}

		/// <summary>
		/// Iterates a copy of the input. Cancellation is checked before each item, so the result
		/// holds only the items reached before the user stopped. For example, cancelling after 3 of
		/// 10 returns 3.
		/// </summary>
		public List<IInterferenceResult> InsertOpenings(List<IInterferenceResult> items)
		{
			var newItems = new List<IInterferenceResult>();

			var itemsSafeList = items.ToList();

			int totalItems = itemsSafeList.Count();

			_progressReportService?.ProgressInit(totalItems);
			_progressReportService?.ShowCancelButton();

			var processingMessage = CutOpeningMui.GetString("messageProcessingElements", "");
			var itemCounter = 0;

			foreach (var interferenceItem in itemsSafeList)
			{
				if(_progressReportService?.WasTerminatedByUser() ?? false)
				{
					break;
				}

				itemCounter++;
				var newItem = InsertOpening(interferenceItem);
				newItems.Add(newItem);
				// The counter is incremented first, so the message shows 1-based progress, such as
				// 3 of 10.
				_progressReportService?.SetComment(string.Format(processingMessage, itemCounter, totalItems));
				_progressReportService?.ProgressNext();
			}

			return newItems;
		}


		/// <summary>
		/// An exception from the calculation provider is logged, and the item is returned without
		/// any change to its analysis result.
		/// </summary>
		public IInterferenceResult InsertOpening(IInterferenceResult item)
		{
			try
			{
				// prepare data

				var insertParameters = _masterParser.OpeningInsertionCalculationProvider.Construct(item);

				// insert
				return InsertOpening(item, insertParameters);
			}
			catch (Exception e)
			{
				Logger.WriteLine("Opening insertion failed", e);
			}

			return item;
		}


		/// <summary>
		/// The checks run in order: invalid data copies its category and subgroup, a missing symbol
		/// records Geometry/InsertCreatingError, a null instance records Revit/InstanceNotCreated,
		/// and an exception records Revit/Custom with its text.
		/// </summary>
		public IInterferenceResult InsertOpening(IInterferenceResult item, InsertionParsingResult insertionData)
		{
			try
			{
				// if data result is not valid keep its analysis result
				if (!insertionData.Valid())
				{
					item.AnalysisResult.Category = insertionData.Category;
					item.AnalysisResult.Subgroup = insertionData.Subgroup;

					return item;
				}


				var foundSymbol = _docH.Doc.FindFamilySymbol((item.Insert.GetFamilyName(), item.Insert.GetTypeName()));

				if (foundSymbol == null)
				{
					item.AnalysisResult.Category = AnalysisCategory.Geometry;
					item.AnalysisResult.Subgroup = AnalysisSubgroup.InsertCreatingError;
					return item;
				}


				var instance = item.InsertOpening(_docH, insertionData, foundSymbol);

				if (instance == null)
				{
					item.AnalysisResult.Category = AnalysisCategory.Revit;
					item.AnalysisResult.Subgroup = AnalysisSubgroup.InstanceNotCreated;
					return item;
				}

				Logger.WriteLine("Opening instance created. Setting dimensions");
				// Dimensions are set on the new instance before it is bound to the insert.
				_masterParser.DimensionsSetter.SetDimensions(item, insertionData, instance);

				item.Insert.SetBimElement(ElementAndDocInstance.Create(instance, new DocumentInfo(_docH.CurrentProjectDocument)));
				item.Insert.DocInfo = _docH.CurrentProjectDocumentInfo;

				// Only when binding yields an element is the item marked inserted and processed.
				// Otherwise it keeps its earlier analysis result.
				if (item.Insert.E != null)
				{
					item.AnalysisResult = AnalysisResult.CreateInserted();

					Logger.WriteLine("Opening instance created. Setting parameters");
					_processing.Process(item);
				}
			}
			catch (Exception e)
			{
				Logger.WriteLine("Opening insertion failed", e);
				item.AnalysisResult.Category = AnalysisCategory.Revit;
				item.AnalysisResult.Subgroup = AnalysisSubgroup.Custom;
				item.AnalysisResult.Message = e.ToString();
			}

			return item;
		}
	}
}
