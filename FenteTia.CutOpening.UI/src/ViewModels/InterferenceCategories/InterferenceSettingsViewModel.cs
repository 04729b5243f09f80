/*
 * Drives a dialog for choosing host and cutting categories and the documents searched for each.
 * The constructor only stores the category and document models. ViewLoaded builds the four
 * multi-selection lists and the common clash settings view model. Each list reports selection
 * changes to InterferenceCategoriesChanged, which records an error whenever a list has no
 * selection. The save command is enabled only while no error is recorded. The Get methods write
 * the current selections back into the models, so they depend on ViewLoaded having built the lists
 * first.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.Categories;
using FenteTia.BimCore.Models.Documents;
using FenteTia.BimCore.Services.ElementFilterProviders;
using FenteTia.BimCore.Services.ElementProviders;
using FenteTia.BimTreeCore.Models.Categories;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CommonControls.UI.ItemsSelection;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using Prism.Events;
using FenteTia.Common.Model;
using FenteTia.CutOpening.Mui;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.UI.ViewModels.InterferenceCategories
{
    public class InterferenceSettingsViewModel : ViewModelBaseWithUIValidation
    {
        private IEventAggregator _eventAggregator;
        private readonly IMessageDialogService _messageDialogService;
        private DocumentContainer? _docH;

        private SimpleMultiSelectionViewModel<CategoryVM>? _hostCategoriesVm;
        private SimpleMultiSelectionViewModel<CategoryVM>? _cuttingCategoriesVm;

        private SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>>? _hostDocumentsVm;
        private SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>>? _cuttingDocumentsVm;

        /// <summary>
        /// These model fields are replaced by the Get methods with copies carrying the user's
        /// selection.
        /// </summary>
        private CategoriesModel _hostM;
        private CategoriesModel _cuttingM;

        private DocumentsInfoModel? _hostDocumentsM;
        private DocumentsInfoModel? _cuttingDocumentsM;
        /// <summary>
        /// Kept only so ViewLoaded can build the settings view model from it.
        /// </summary>
        private readonly ClashCommonSettings _clashCommonSettings;
        private ClashCommonSettingViewModel? _clashCommonSettingsVm;

        public SimpleMultiSelectionViewModel<CategoryVM>? HostCategoriesVm
        {
            get { return _hostCategoriesVm; }
            set { SetProperty(ref _hostCategoriesVm, value, nameof(HostCategoriesVm)); }
        }

        public SimpleMultiSelectionViewModel<CategoryVM>? CuttingCategoriesVm
        {
            get { return _cuttingCategoriesVm; }
            set { SetProperty(ref _cuttingCategoriesVm, value, nameof(CuttingCategoriesVm)); }
        }

        public SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>>? HostDocumentsVm
        {
            get { return _hostDocumentsVm; }
            set { SetProperty(ref _hostDocumentsVm, value, nameof(HostDocumentsVm)); }
        }

        public SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>>? CuttingDocumentsVm
        {
            get { return _cuttingDocumentsVm; }
            set { SetProperty(ref _cuttingDocumentsVm, value, nameof(CuttingDocumentsVm)); }
        }

        public ClashCommonSettingViewModel? ClashCommonSettingsVm
        {
            get { return _clashCommonSettingsVm; }
            set
            {
                SetProperty(ref _clashCommonSettingsVm, value, nameof(ClashCommonSettingsVm));
            } 
        }

        /// <summary>
        /// No selection list is built here; all four stay null until ViewLoaded runs.
        /// </summary>
        public InterferenceSettingsViewModel(DocumentContainer? docH,
            IEventAggregator eventAggregator,
            CategoriesModel cuttingM,
            CategoriesModel hostsM,
            DocumentsInfoModel? cuttingDocumentsM,
            DocumentsInfoModel? hostDocumentsM,
            ClashCommonSettings clashCommonSettings)
        {
            _messageDialogService = new MessageDialogService();
            _docH = docH;
            _eventAggregator = eventAggregator;
            _cuttingM = cuttingM;
            _hostM = hostsM;
            _cuttingDocumentsM = cuttingDocumentsM;
            _hostDocumentsM = hostDocumentsM;
            _clashCommonSettings = clashCommonSettings;
            // The command must exist before ViewLoaded, whose PropertyChanged handler calls it.
            InitCommands();
        }

        /// <summary>
        /// The stored error for the changed list is removed before the check, so each list has at
        /// most one error keyed by its property name. For example, clearing the last host category
        /// adds an error under "HostCategoriesVm", and selecting any category removes it again. The
        /// case labels match because each list was created with nameof of its property as
        /// propertyName.
        /// </summary>
        private void InterferenceCategoriesChanged(SimpleMultiSelectionChangedArgs args)
        {
            UiErrors.Remove(args.PropertyName);
            switch (args.PropertyName)
            {
                case nameof(HostCategoriesVm):
                    if (HostCategoriesVm.SelectedItems.IsNullOrEmptyIList())
                    {
                        UiErrors.Add(args.PropertyName, CutOpeningMui.GetString("messagePleaseSelectAtLeastOneCategory", "Please select at least one interference category"));
                    }
                    break;
                case nameof(CuttingCategoriesVm):
                    if (CuttingCategoriesVm.SelectedItems.IsNullOrEmptyIList())
                    {
                        UiErrors.Add(args.PropertyName, CutOpeningMui.GetString("messagePleaseSelectAtLeastOneCategory", "Please select at least one interference category"));
                    }
                    break;
                case nameof(CuttingDocumentsVm):
                    if (CuttingDocumentsVm.SelectedItems.IsNullOrEmptyIList())
                    {
                        UiErrors.Add(args.PropertyName, CutOpeningMui.GetString("messagePleaseSelectAtLeastOneDocumentForHosts", "Please select at least one document for hosts search"));
                    }
                    break;
                case nameof(HostDocumentsVm):
                    if (HostDocumentsVm.SelectedItems.IsNullOrEmptyIList())
                    {
                        UiErrors.Add(args.PropertyName, CutOpeningMui.GetString("messagePleaseSelectAtLeastOneDocumentForCutters", "Please select at least one document for cutters search"));
                    }
                    break;
            }
            // Raising UiErrors fires PropertyChanged, and the handler from ViewLoaded then
            // re-evaluates whether Save can run.
            OnPropertyChanged(nameof(UiErrors));
        }

        public RelayCommand SaveAndCloseCommand { get; private set; }

        /// <summary>
        /// Save runs ExecuteSaveAndCloseCommand, gated by CanExecuteSaveAndCloseCommand.
        /// </summary>
        private void InitCommands()
        {
            SaveAndCloseCommand = new RelayCommand(ExecuteSaveAndCloseCommand, CanExecuteSaveAndCloseCommand);
        }

        public override void ViewLoaded()
        {
            ClashCommonSettingsVm = new ClashCommonSettingViewModel(_clashCommonSettings);
            // Each list starts from the model's available items, with the model's currently
            // selected items pre-checked.
            CuttingCategoriesVm = InitAvailableItemsViewModel(_cuttingM.GetAvailable().ToList(), _cuttingM.GetSelected().ToList(), nameof(CuttingCategoriesVm), CutOpeningMui.GetString("labelCuttingElementCategories", "Cutting Element Categories"));
            HostCategoriesVm = InitAvailableItemsViewModel(_hostM.GetAvailable().ToList(), _hostM.GetSelected().ToList(), nameof(HostCategoriesVm), CutOpeningMui.GetString("labelHostElementCategories", "Host Element Categories"));
            // Document lists pass the IsPro flag to the document models when asking for available
            // and selected documents.
            CuttingDocumentsVm = InitAvailableItemsViewModel(_cuttingDocumentsM.GetAvailable(GlobalParametersOpenings.IsPro).ToList(), _cuttingDocumentsM.GetSelected(GlobalParametersOpenings.IsPro).ToList(), nameof(CuttingDocumentsVm), CutOpeningMui.GetString("labelCuttingElementProjects", "Cutting Element Project(s)"));
            HostDocumentsVm = InitAvailableItemsViewModel(_hostDocumentsM.GetAvailable(GlobalParametersOpenings.IsPro).ToList(), _hostDocumentsM.GetSelected(GlobalParametersOpenings.IsPro).ToList(), nameof(HostDocumentsVm), CutOpeningMui.GetString("labelHostElementProjects", "Host Element Project(s)"));

            // Any property change re-queries the save command's CanExecute, including UiErrors
            // changes raised by the validation handler.
            PropertyChanged += (s, e) =>
            {
                SaveAndCloseCommand.OnCanExecuteChanged();
            };
            // Sets the initial enabled state of the command once the lists exist.
            SaveAndCloseCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Wraps each category in a CategoryVM with an element provider over all documents of the
        /// container. A category is pre-checked when a selected category has the same numeric Id;
        /// object identity is not compared. For example, a selected category with Id 5 checks the
        /// available category with Id 5.
        /// </summary>
        private SimpleMultiSelectionViewModel<CategoryVM> InitAvailableItemsViewModel(
            List<Category> categories,
            List<Category> selectedCategories,
            string propertyName,
            string columnName)
        {

            List<CategoryVM> items = new List<CategoryVM>();
            foreach (Category cat in categories)
            {
                CategoryVM categoryVm = new CategoryVM
                {
                    Cat = cat,
                    ElementsByCategoriesProvider = new ElementsProviderByCategories(_docH.AllDocumentsInfo,
                        new CategoryNotTypeElementsFilterProvider(false, null))
                };
                categoryVm.IsSelected = selectedCategories.Any(selectedC => selectedC.Id.IntOrLong() == cat.Id.IntOrLong());
                items.Add(categoryVm);
            }

            var multiSelectVm = new SimpleMultiSelectionViewModel<CategoryVM>(
                    _eventAggregator,
                    items,
                    propertyName,
                    columnName)
                    .SetEventOnSelectionChange(InterferenceCategoriesChanged);
            // Allows checking several items instead of one.
            multiSelectVm.OnlyOneItem = false;
            return multiSelectVm;
        }

        /// <summary>
        /// Document overload. Each document is shown under its title with its UID as key, and is
        /// pre-checked when a selected document has the same UID.
        /// </summary>
        private SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>> InitAvailableItemsViewModel(
            List<DocumentInfo> documents,
            List<DocumentInfo> selectedDocuments,
            string propertyName,
            string columnName)
        {

            List<DisplayModel<DocumentInfo>> items = new List<DisplayModel<DocumentInfo>>();
            foreach (DocumentInfo doc in documents)
            {
                var d = doc.ToDisplayModel(doc.UID, doc.DocTitle);

                d.IsSelected = selectedDocuments.Any(selectedC => selectedC.UID == doc.UID);
                items.Add(d);
            }

            var multiSelectVm = new SimpleMultiSelectionViewModel<DisplayModel<DocumentInfo>>(
                    _eventAggregator,
                    items,
                    propertyName,
                    columnName)
                    .SetEventOnSelectionChange(InterferenceCategoriesChanged);
            multiSelectVm.OnlyOneItem = false;
            return multiSelectVm;
        }

        /// <summary>
        /// Only closes the view with a true result. Selections reach the models through the Get
        /// methods, not here.
        /// </summary>
        private void ExecuteSaveAndCloseCommand(object obj)
        {
            CloseView(true);
        }

        /// <summary>
        /// SetSelected returns a model that replaces the field, so later calls and GetHost return
        /// the updated selection. HostCategoriesVm must already be built by ViewLoaded.
        /// </summary>
        public CategoriesModel GetHost()
        {
            _hostM = _hostM.SetSelected(
                HostCategoriesVm.SelectedItems.Select(x => x.Cat));
            return _hostM;
        }
        public CategoriesModel GetCutting()
        {
            _cuttingM = _cuttingM.SetSelected(
                CuttingCategoriesVm.SelectedItems.Select(x => x.Cat));
            return _cuttingM;
        }

        /// <summary>
        /// Each display item's Value is the DocumentInfo it wraps, so the selection maps straight
        /// back to documents.
        /// </summary>
        public DocumentsInfoModel GetHostDocuments()
        {
            _hostDocumentsM = _hostDocumentsM.SetSelected(
                HostDocumentsVm.SelectedItems.Select(x => x.Value));
            return _hostDocumentsM;
        }
        public DocumentsInfoModel GetCuttingDocuments()
        {
            _cuttingDocumentsM = _cuttingDocumentsM.SetSelected(
                CuttingDocumentsVm.SelectedItems.Select(x => x.Value));
            return _cuttingDocumentsM;
        }

        /// <summary>
        /// The only errors added in this class are the empty-selection ones, so Save is enabled
        /// once every list has at least one item checked.
        /// </summary>
        private bool CanExecuteSaveAndCloseCommand(object obj)
        {
            return !_uiErrors.Any();
        }
    }
}
