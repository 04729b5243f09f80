/*
 * Gathers interference results into a single InsertedItemsExportDto and saves it through a
 * repository. The caller starts with Init and must then call Set with the parameter manager,
 * master parser, DTO converter and repository, in that order, before Export is reachable. Export
 * records the document, collects parameter definitions for the insert categories plus the custom
 * parameters, and converts every item with its host, cutter, insert, sub-elements, approval info
 * and parameter values. It saves only when items were collected. Errors are logged rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Infrastructure;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure 
{

	/// <summary>
	/// The static type returned by Init and by each Set exposes only the next Set overload, so the
	/// chain fixes the order in which the four dependencies are filled. The final Set returns the
	/// concrete exporter that has Export.
	/// </summary>
	public class OpeningExporter : 
		ISetParametersManager<ISetMasterElementParsingController<ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>>>,
		IRequiredFieldSetter<ParametersManager, ISetMasterElementParsingController<ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>>>,
		ISetMasterElementParsingController<ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>>,
		IRequiredFieldSetter<MasterElementParsingController, ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>>,
		ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>,
		IRequiredFieldSetter<ClashToDtoConverter, ISetRepository<OpeningExporter, InsertedItemsExportDto>>,
		ISetRepository<OpeningExporter, InsertedItemsExportDto>,
		IRequiredFieldSetter<IRepository<InsertedItemsExportDto>, OpeningExporter>
	{
		/// <summary>
		/// Supplies the current project document info that is stored with the exported result.
		/// </summary>
		private DocumentContainer _docH;

		private ParametersManager _parameterManager;
		private MasterElementParsingController _masterParser;
		private ClashToDtoConverter _toDtoConverter;
		private IRepository<InsertedItemsExportDto> _repository;
		
		/// <summary>
		/// Defaults to an empty reporter, so Export can call it without null checks.
		/// </summary>
		public IProgressReportService ProgressReportService { get; set; } = EmptyProgressReporter.Empty;

		/// <summary>
		/// Private, so instances are created only through Init and its staged setters.
		/// </summary>
		private OpeningExporter(DocumentContainer docH)
		{
			_docH = docH;
		}

		public static ISetParametersManager<ISetMasterElementParsingController<ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>>> Init(DocumentContainer docH) => new OpeningExporter(docH);

		public ISetMasterElementParsingController<ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>>> Set(ParametersManager parameterManager)
		{
			_parameterManager = parameterManager;
			return this;
		}
		public ISetToDtoConverter<ISetRepository<OpeningExporter, InsertedItemsExportDto>> Set(MasterElementParsingController masterParser)
		{
			_masterParser = masterParser;
			return this;
		}
		public ISetRepository<OpeningExporter, InsertedItemsExportDto> Set(ClashToDtoConverter toDtoConverter)
		{
			_toDtoConverter = toDtoConverter;
			return this;
		}

		public OpeningExporter Set(IRepository<InsertedItemsExportDto> repository)
		{
			_repository = repository;
			return this;
		}

		public void Export(List<IInterferenceResult> items)
		{
			try
			{
				// An empty list returns here, before any progress window is shown or anything is
				// saved.
				if (items.IsEmpty())
				{
					return;
				}

				ProgressReportService.Show(CutOpeningMui.GetString("buttonExport", "Export Created"), "");
				var result = new InsertedItemsExportDto();
				result.Document = PersistableDocument.Create(_docH.CurrentProjectDocumentInfo);

				ProgressReportService.SetComment(CutOpeningMui.GetString("messageCollectingParameters", "Collecting parameters"));
				// Distinct keeps each category's definitions from being added once per item. For
				// example, five items in two categories give two lookups. An item whose insert has
				// no element throws here, and the catch below ends the whole export.
				result.InsertParameters = CollectExportParameters(items.Select(x => x.Insert.E.Category.Id.IntOrLong()).Distinct().ToList());
				ProgressReportService.Reset();

				// CollectItems returns an empty list on any failure, so one bad item leads to the
				// no-items branch and nothing is saved.
				result.Items = CollectItems(items);

				if (result.Items.IsEmpty())
				{
					Logger.WriteLine("Export existing items - no items collected.");
					return;
				}

				_repository.Save(result);

				// The finally block also calls Hide, so the window closes on the early returns and
				// on errors too.
				ProgressReportService.Hide();
			}
			catch (Exception e)
			{
				Logger.WriteLine("Export existing items unexpected error", e);
			}
			finally
			{
				ProgressReportService.Hide();
			}
		}

		/// <summary>
		/// Looks up each category's definitions and skips categories the manager does not know.
		/// Custom parameters are always appended after them. Duplicates across categories are not
		/// removed. Example: categories A and B, with A holding 3 definitions, B absent and 2
		/// custom parameters, give 5 DTOs.
		/// </summary>
		private List<ParamInfoDto> CollectExportParameters(List<long> categories)
		{
			var result = new List<ParamInfoDto>();

			foreach (var c in categories)
			{
				if (_parameterManager.AllParametersByCategories.ContainsKey(c))
				{
					foreach (var p in _parameterManager.AllParametersByCategories[c])
					{
						result.Add(p.ToDto());
					}
				}
			}

			foreach (var p in _parameterManager.CustomParameters)
			{
				result.Add(p.ToDto());
			}

			
			return result;
		}

		/// <summary>
		/// All-or-nothing: either every item is converted, or an empty list is returned and the
		/// caller saves nothing.
		/// </summary>
		private List<InterferenceResultExportDto> CollectItems(List<IInterferenceResult> items)
		{
			var result = new List<InterferenceResultExportDto>();

			try
			{
				foreach (var item in items)
				{
					var itemDto = _toDtoConverter.Convert(item);

					var host = CreateHost(item, itemDto);
					var cutter = CreateCutter(item, itemDto);
					var insert = CreateInsert(item, itemDto);

					// A missing part discards the whole result list, not just this item.
					if (host == null || cutter == null || insert == null)
					{
						return new List<InterferenceResultExportDto>();
					}

					var exportDto = new InterferenceResultExportDto()
					                {
						                Host = host,
						                Cutter = cutter,
						                Insert = insert
					                };

					// Sub-elements are copied from the converted DTO only. They get no approval
					// info or live parameter values, unlike the top-level insert.
					if (itemDto.SubElements.IsNotEmpty())
					{
						foreach (var subDto in itemDto.SubElements)
						{
							var newExportSubDto = new InterferenceResultExportDto()
							                      {
								                      Host = HostExportDto.Create(subDto.Host),
								                      Cutter = CutterExportDto.Create(subDto.Cutter),
								                      Insert = InsertExportDto.Create(subDto.Insert),
								                      AppliedConfig = subDto.AppliedConfig,
								                      InternalUid = subDto.InternalUid,
								                      Uid = subDto.Uid
							                      };
							exportDto.SubElements.Add(newExportSubDto);
						}
					}

					ReflectionUtils.CopyPropertiesByMachParentAttribute(item, exportDto);
					result.Add(exportDto);
				}
			}
			catch (Exception e)
			{
				Logger.WriteLine("Export existing items - converting items unexpected error", e);
				return new List<InterferenceResultExportDto>();
			}

			return result;
		}

		private HostExportDto CreateHost(IInterferenceResult item, InterferenceResultDto itemDto)
		{
			return HostExportDto.Create(itemDto.Host);
		}

		private CutterExportDto CreateCutter(IInterferenceResult item, InterferenceResultDto itemDto)
		{
			return CutterExportDto.Create(itemDto.Cutter);
		}

		/// <summary>
		/// Enriches the converted insert with approval info read from the live insert and with its
		/// current parameter values.
		/// </summary>
		private InsertExportDto CreateInsert(IInterferenceResult item, InterferenceResultDto itemDto)
		{
			var insertDto = InsertExportDto.Create(itemDto.Insert);
			insertDto.Item.ApprovalInfo = _masterParser.AprovalInfoReader.Read(item.Insert);
			insertDto.ParameterValues = CollectInsertParameterValues(item);
			return insertDto;
		}

		/// <summary>
		/// Returns null rather than an empty list when the insert has no element. Otherwise values
		/// for its category's parameters come first, then values for the custom parameters.
		/// </summary>
		private List<ParamInfoValueDto> CollectInsertParameterValues(IInterferenceResult item)
		{
			if (item.Insert.E == null)
			{
				return null;
			}

			var insertParamvalues = new List<ParamInfoValueDto>();

			// Current Insert element parameters

			if (_parameterManager.AllParametersByCategories.ContainsKey(item.Insert.E.Category.Id.IntOrLong()))
			{
				insertParamvalues.AddRange(CollectParametersValues(_parameterManager.AllParametersByCategories[item.Insert.E.Category.Id.IntOrLong()], item.Insert));
			}

			// Add custom parameters

			if (_parameterManager.CustomParameters.IsNotEmpty())
			{
				insertParamvalues.AddRange(CollectParametersValues(_parameterManager.CustomParameters, item.Insert));
			}

			return insertParamvalues;
		}

		/// <summary>
		/// Parameters not valid for the element are skipped, and a null value DTO is dropped, so
		/// the list can be shorter than the input.
		/// </summary>
		private List<ParamInfoValueDto> CollectParametersValues(IEnumerable<IParamInfo> parameters, BimCore.Models.BimElement.IBimElement bim)
		{
			var result = new List<ParamInfoValueDto>();

			foreach (var p in parameters)
			{
				if (!p.IsValidForElement(bim))
				{
					continue;
				}

				var valueDto = ParamInfoValueDto.Create(p, bim);

				if (valueDto != null)
				{

					result.Add(valueDto);
				}
			}

			return result;
		}
	}

}
