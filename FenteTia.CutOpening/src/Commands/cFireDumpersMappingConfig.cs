/*
 * Runs a Revit command that opens a modal grid dialog for mapping damper types to hosting element
 * types. Start(UIApplication) stores the application in UiApp and hands the command to Core, which
 * supplies the returned Result. The parameterless Start passes UiApp to
 * ConfigureDampersByMappingTypes. That method collects hosting element types and damper types,
 * groups the dampers by connector shape, and adds one grid column per shape. It then loads the
 * mapping saved in the document and shows the dialog. The result is Succeeded only when the dialog
 * closes with OK; every other path returns Cancelled, and failures also show an error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.AppApi.Controllers.Interfaces;
using FenteTia.Common.Command;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Controls.Converters;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.Forms.DamperUI;
using FenteTia.CutOpening.Structural.Forms.MenuControllers;
using FenteTia.CutOpening.Structural.DampersUtils;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cFireDumpersMappingConfig : ICommandCopyFiles, ICommandStart
    {
        /// <summary>
        /// Set by Start(UIApplication) before Core runs; the parameterless Start reads it, so it
        /// must be assigned first.
        /// </summary>
        public UIApplication UiApp { get; set; }

        /// <summary>
        /// Revit entry point; it forwards only the application and leaves message and elements
        /// untouched.
        /// </summary>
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
            return ConfigureDampersByMappingTypes(UiApp);
        }

        internal static Result ConfigureDampersByMappingTypes(UIApplication uiApp)
        {
            try
            {
                ProgressUtilities.Show(CutOpeningMui.GetString("messageProcessingFormTitle"));
                var hostingElementsTypeList = ElementTypeCollector.GetValidHostingElementTypesFromAllDocuments(uiApp.ActiveUIDocument.Document);
                if (!CollectionUtils.IsNullOrEmptyIList(hostingElementsTypeList))
                {
                    // Damper types come from the active document only, whereas hosting types come
                    // from the collector queried through that document.
                    var dampers = DamperUtils.GetDamperElementTypes(uiApp.ActiveUIDocument.Document);
                    if (!CollectionUtils.IsNullOrEmptyIList(dampers))
                    {
                        var dampersByShapes = DamperUtils.GroupDampersByShape(dampers);
                        if (!CollectionUtils.IsEmpty(dampersByShapes))
                        {
                            using (var frmDampersUiDialog = new FormDampersConfiguration())
                            {
                                frmDampersUiDialog.Icon = MainWindowIconProvider.GetIcon();
                                frmDampersUiDialog.bidData.OKClick += frmDampersUiDialog.bidData_OkClick;
                                frmDampersUiDialog.Name = GlobalParametersOpenings.FormNameDampersConfiguration;
                                var columnsData = new List<MappingColumnData>();
                                // Each shape group becomes one column whose cells hold
                                // MappingElementInfo. For example, round and rectangular damper
                                // groups give two columns named "Round" and "Rectangular".
                                foreach (var pair in dampersByShapes)
                                {
                                    var additionalColumn = new DataColumn(
                                        Enum.GetName(typeof(ConnectorProfileType), pair.Key), typeof(MappingElementInfo));
                                    var mappingData = new MappingColumnData(additionalColumn,
                                        MappingElementInfo.CreateMappingElementsInfo(pair.Key, pair.Value));
                                    columnsData.Add(mappingData);
                                }

                                frmDampersUiDialog.bidData.MappingColumnsData = columnsData;
                                frmDampersUiDialog.bidData.ButtonSelectCategories.Visible = false;
                                frmDampersUiDialog.Text = CutOpeningMui.GetString("cFireDumpersMappingConfig");
                                // The library path depends on the document's display unit system.
                                frmDampersUiDialog.bidData.LibraryLocation =
                                    LibraryUtilities.GetLibraryLocation(uiApp.ActiveUIDocument.Document.DisplayUnitSystem,
                                        LibraryUtilities.GetInstalledLibraryLocation(
                                            CurrentPackage.ComponentLibraryLocation));
                                frmDampersUiDialog.bidData.AllowMultiCategory = true;
                                frmDampersUiDialog.bidData.DocumentHolder = new DocumentContainer(uiApp, false);
                                frmDampersUiDialog.bidData.BidDataHolder.HiddenColumns =
                                    new List<string> { "COPseudoUID" };
                                if (!CollectionUtils.IsNullOrEmptyIList(columnsData))
                                {
                                    frmDampersUiDialog.bidData.BidDataHolder.AdditionalVisibleColumns =
                                        columnsData.Select(x => x.AdditionalColumn.ColumnName).ToList();
                                }

                                frmDampersUiDialog.bidData.BidDataHolder.DocumentHolder =
                                    frmDampersUiDialog.bidData.DocumentHolder;
                                // Only the categories present among the hosting types are offered,
                                // stored as numeric ids through IntOrLong.
                                var distinctCategories = CategoryUtils.ExtractAvailableCategoriesFromElements(hostingElementsTypeList);
                                frmDampersUiDialog.bidData.BidDataHolder.PredefinedCategories = new HashSet<long>(
                                    distinctCategories.Select(x => x.Id.IntOrLong()).ToList());
                                frmDampersUiDialog.bidData.BidDataHolder.FormDefaultGrouping =
                                    GlobalParametersOpenings.DefaultInitialDampersConfigurationGrouping();
                                frmDampersUiDialog.bidData.BidDataHolder.FormDefaultParameters =
                                    GlobalParametersOpenings.DefaultInitialDampersConfigurationParameters();
                                // The order matters here: commands and content controllers are set
                                // up first, then AllElements is filled, then the table is built.
                                // The mapping columns and saved data are added only after the base
                                // table exists.
                                frmDampersUiDialog.bidData.InitializeCommandsManager(
                                    new BidDataMenuCommands_DampersConfiguration(frmDampersUiDialog.bidData));

                                frmDampersUiDialog.bidData.InitializeContentControllers(false, false, false,
                                    GlobalParametersOpenings.FileSpParameterDampersConfiguration,
                                    GlobalParametersOpenings.FileGroupingDampersConfiguration);


                                frmDampersUiDialog.bidData.BidDataHolder.AllElements =
                                    ElementInfoCS.ConvertElementsToElementInfoCSList(uiApp.ActiveUIDocument.Document,
                                        hostingElementsTypeList);

                                frmDampersUiDialog.bidData.BidDataHolder.BuildTable();
                                // The saved mapping is read from the active document and used to
                                // fill the shape columns' starting values.
                                var includedDampersInfo = MappingPersistance.ReadDampertMappingInfoForDocument(uiApp.ActiveUIDocument.Document);
                                frmDampersUiDialog.bidData.AddDampersConfigurationColumnsAndFillInitialData(includedDampersInfo);
                                frmDampersUiDialog.bidData.UpdateTree();
                                // The progress window is hidden before the modal dialog opens so
                                // that it does not stay over it.
                                ProgressUtilities.Hide();
                                // OK gives Succeeded and any other close gives Cancelled; the
                                // using block disposes the form either way.
                                if (frmDampersUiDialog.ShowDialog() == DialogResult.OK)
                                {
                                    return Result.Succeeded;
                                }

                                return Result.Cancelled;
                            }
                        }

                        // Reached when grouping produced no shapes; it shows the same message as
                        // the no-damper case.
                        ProgressUtilities.Hide();
                        MessageBoxService.ShowErrorMessage(CutOpeningMui.GetString("messageNoDuctAccesoriesWereFound"),
                            CutOpeningMui.GetString("cFireDumpersMappingConfig"));
                        return Result.Cancelled;
                    }

                    ProgressUtilities.Hide();
                    MessageBoxService.ShowErrorMessage(CutOpeningMui.GetString("messageNoDuctAccesoriesWereFound"),
                        CutOpeningMui.GetString("cFireDumpersMappingConfig"));
                    return Result.Cancelled;
                }

                ProgressUtilities.Hide();
                MessageBoxService.ShowErrorMessage(CutOpeningMui.GetString("messageNoSupportedHostElements"),
                    CutOpeningMui.GetString("cFireDumpersMappingConfig"));
            }
            catch (Exception ex)
            {
                ProgressUtilities.Hide();
                MessageBoxService.ShowErrorMessage(ex.Message, CutOpeningMui.GetString("cFireDumpersMappingConfig"));
            }

            ProgressUtilities.Hide();
            return Result.Cancelled;
        }

        /// <summary>
        /// The command is offered regardless of the application state or the selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
