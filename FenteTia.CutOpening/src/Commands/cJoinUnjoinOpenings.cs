/*
 * Turns the current selection into inserted-opening results, then either splits or merges them
 * inside one transaction group. InsertedOpeningsFromSelectionProvider filters the selection to
 * supported MEP opening categories whose elements carry extractor storage info. It converts each
 * match through CoreController. Start returns Cancelled when nothing qualifies. Otherwise it loads
 * opening type names, opens a group and a transaction, and builds the configuration. If every item
 * already has sub-elements it unjoins them; otherwise it joins them all. The transaction and the
 * group are committed even after an exception, which is logged, and Start then returns Succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.AppApi.Controllers.Interfaces;
using FenteTia.BimCore.Filtering.ElementFilters;
using FenteTia.BimCore.Filtering.SelectionFilters;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Command;
using FenteTia.Common.Excecutors.Implementations;
using FenteTia.Common.Filtering.Implementations;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL.Repos;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.LoggingUtility;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.Structural.FailureHandling;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Commands
{
    /// <summary>
    /// Joins the selected inserted openings into one, or splits them when every selected item is
    /// already a joined opening.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class cJoinUnjoinOpenings : ICommandCopyFiles, ICommandStart
    {
        /// <summary>
        /// Assigned by Start(UIApplication) and read by the parameterless Start to build the
        /// document container.
        /// </summary>
        public UIApplication UiApp { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, global::Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;
            var core = new Core();
            core.Start(this);
            return core.Result;
        }

        public Result Start()
        {
            var doch = new DocumentContainer(UiApp, false);
            // The same controller, with its DocH, is shared by the selection provider and the join
            // and unjoin calls.
            var coreController = new CoreController(doch, new ActionExecutor(doch.UiApp));
            var interferences = new InsertedOpeningsFromSelectionProvider(coreController).Provide();
            if (interferences.IsEmpty())
            {
                return Result.Cancelled;
            }

            // Type names from the library location are collected before the transaction opens.
            coreController.OpeningSymbolController.CollectAvailableTypesNames(LibraryLocationCutOpening.GetLibraryLocation(doch.Doc));

            // The group opens before the transaction and the commits run in reverse order,
            // transaction first, in both the success and the exception paths.
            coreController.DocH.StartTransactionGroup(CurrentPackage.Component.DisplayName);
            coreController.DocH.StartTransaction(CutOpeningMui.GetString("globalCaptionJoinUnjoinOpenings"),
                new FailureHandlingPreprocessor(UiApp));
            // Combines the current MEP openings configuration with the symbol selection
            // configuration looked up by the display unit system's name.
            var configSet = new ConfigurationSet(doch, Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM.ConfigurationVM.GetCurrentConfig(),
                OpeningSymbolsSelectionRepository.GetCurrentConfig(doch.DisplayUnitSystem.ToString()));

            try
            {
                // Example: if three selected openings all have sub-elements they are unjoined; if
                // one of them is a plain opening, all three are joined.
                if (interferences.All(x => x.SubElements.IsNotEmpty()))
                {
                    coreController.UnjoinOpenings(interferences, configSet);
                    interferences = interferences.SelectMany(x => x.SubElements).ToList();
                }
                else
                {
                    coreController.JoinManuallyOpenings(interferences, configSet);
                }
                doch.CommitTransaction();
                doch.CommitTransactionGroup();
            }
            catch (Exception e)
            {
                // The transaction and group are committed rather than rolled back, so work done
                // before the failure is kept; the exception is only logged.
                doch.CommitTransaction();
                doch.CommitTransactionGroup();
                Logger.WriteLine("Join openings command unexpected exception", e);
            }

            return Result.Succeeded;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }

    internal class InsertedOpeningsFromSelectionProvider
    {
        private readonly CoreController _coreController;

        public InsertedOpeningsFromSelectionProvider(CoreController coreController)
        {
            _coreController = coreController;
        }

        /// <summary>
        /// An empty selection triggers the message and yields an empty list. Any exception is
        /// swallowed and yields null.
        /// </summary>
        public List<IInterferenceResult> Provide()
        {
            try
            {
                var selectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter());
                var selectedElements =
                    SelectionUtils.GetElementsFromSelection(_coreController.DocH.UiDoc, selectionFilter);
                if (selectedElements.IsEmpty())
                {
                    MessageBoxService.Show(CutOpeningMui.GetString("messageJoinUnjoinSelection"),
                        CurrentPackage.Component.DisplayName);
                }

                // Each element is paired with the current project document info, then converted by
                // the existing items extractor.
                return selectedElements.Select(e => ElementAndDocInstance.Create(e, _coreController.DocH.CurrentProjectDocumentInfo))
                    .ToList().Select(bim => _coreController.GetExistingItemsExtractor().ConvertFromDto(bim)).ToList();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// An element passes only if both filters accept it: a supported MEP opening category and
        /// the storage schema's HasInfo check.
        /// </summary>
        private IFilter<Autodesk.Revit.DB.Element> ConstructSelectionFilter()
        {
            var insertedOpeningsFilter = new CompositeElementAndFilter<Element>();
            insertedOpeningsFilter.Filters.Add(new ElementsCategoryFilter(
                SupportedCategoriesUtils.SupportedMepOpeningCategories.Select(x => (long)x).ToList()));
            insertedOpeningsFilter.Filters.Add(new ElementPredicateFilter(_coreController
                .GetExistingItemsExtractor().GetExternalStorageSchema().HasInfo));

            return insertedOpeningsFilter;
        }
    }
}
