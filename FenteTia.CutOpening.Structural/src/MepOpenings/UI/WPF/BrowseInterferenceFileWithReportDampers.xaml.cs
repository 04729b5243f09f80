/*
 * Lets the user pick an HTML interference report and turns it into damper pairs that are ready for
 * insertion, plus a grouped report of the pairs that were set aside. InitModelDataAnalyzer must
 * run first, because AnalyzeHtml only shows a "no configuration selected" message while the
 * analyzer is null. Browsing or editing the mapping runs AnalyzeHtml, which narrows the analyzer's
 * ReadPairs stage by stage and collects the rejected pairs into lists. FormReportList then builds
 * ReportItemsView from those lists as category, reason, cutting category and pairs. The bound
 * flags ShowReport, ConfigEditAvailable and ValidElementsExist are recomputed after each analysis,
 * and ShowReport also resizes the window.
 */
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Extentions;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF.HelperObjects;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.CutOpening.Structural.Services.Comparers;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using FenteTia.Wpf.Preload;
using FenteTia.CutOpening.Structural.MepOpenings.UI.WPF;
using FenteTia.Wpf.Styles;

namespace FenteTia.CutOpening.Structural.MepOpenings.UI.WPF
{
    /// <summary>
    /// Main windows for reading the messages from the selected htm and determining which insertions should be ignored.
    /// </summary>
    /// <seealso cref="System.Windows.Window" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public partial class BrowseInterferenceFileWithReportDampers : Window, INotifyPropertyChanged
    {
        #region Fields

        public static double LLeft = 200;
        public static double LTop = 200;
        /// <summary>
        /// Filter string in the usual file dialog form "label|pattern", handed to BrowseForFilePath
        /// in buttonBrowse_Click.
        /// </summary>
        public string FileFilter = "HTML|*.html";
        /// <summary>
        /// Starts empty and also serves as the starting location for the next browse.
        /// </summary>
        private string _htmlFilePath = string.Empty;

        /// <summary>
        /// Backing field for ValidElementsExist, which is set after initialization from already
        /// inserted pairs and after each analysis from the remaining ReadPairs.
        /// </summary>
        private bool _validElementsExist;

        /// <summary>
        /// Backing field for ConfigEditAvailable, which becomes true when an analysis finds pairs
        /// without a mapping or pairs excluded by the configuration.
        /// </summary>
        private bool _configEditAvailable;

        /// <summary>
        /// Backing field for ShowReport; it is written only through the property so that
        /// UpdateReportLayout runs.
        /// </summary>
        private bool _showReport;

        /// <summary>
        /// The model data analyzer instance.
        /// </summary>
        private ModelDataAnalyzerOld _modelData;

        /// <summary>
        /// The mapping configuration.
        /// </summary>
        private MappingInfo _mappingConfiguration;

        /// <summary>
        /// The report item
        /// </summary>
        private List<ReportCategory> _reportItemsView;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the edit configuration function.
        /// </summary>
        /// <value>
        /// The edit configuration function.
        /// </value>
        public Func<UIApplication, Result> EditConfigFunction { get; set; }

        public string HelpUrl { get; set; }

        /// <summary>
        /// Gets or sets the HTML file path.
        /// </summary>
        /// <value>
        /// The HTML file path.
        /// </value>
        public string HtmlFilePath
        {
            get => _htmlFilePath;
            // The setter has no equality check, so PropertyChanged is raised even when the same
            // path is assigned again.
            set
            {
                _htmlFilePath = value;
                OnPropertyChanged(nameof(HtmlFilePath));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [valid elements exist].
        /// </summary>
        /// <value>
        /// <c>true</c> if [valid elements exist]; otherwise, <c>false</c>.
        /// </value>
        public bool ValidElementsExist
        {
            get => _validElementsExist;
            set
            {
                _validElementsExist = value;
                OnPropertyChanged(nameof(ValidElementsExist));
            }
        }

        public bool ConfigEditAvailable
        {
            get => _configEditAvailable;
            set
            {
                _configEditAvailable = value;
                OnPropertyChanged(nameof(ConfigEditAvailable));
            }
        }

        /// <summary>
        /// Assigning ShowReport goes through OnPropertyChanged into UpdateReportLayout, so every
        /// assignment changes window sizing, not only a real change of value.
        /// </summary>
        public bool ShowReport
        {
            get => _showReport;
            set
            {
                _showReport = value;
                OnPropertyChanged(nameof(ShowReport));
                UpdateLayout();
            }
        }

        /// <summary>
        /// Gets the model data analyzer.
        /// </summary>
        /// <value>
        /// The model data analyzer.
        /// </value>
        public ModelDataAnalyzerOld ModelData => _modelData;

        /// <summary>
        /// Gets the mapping configuration.
        /// </summary>
        /// <value>
        /// The mapping configuration.
        /// </value>
        public MappingInfo MappingConfiguration => _mappingConfiguration;

        /// <summary>
        /// Gets or sets the report items view.
        /// </summary>
        /// <value>
        /// The report items view.
        /// </value>
        public List<ReportCategory> ReportItemsView
        {
            get => _reportItemsView;
            set
            {
                _reportItemsView = value;
                OnPropertyChanged(nameof(ReportItemsView));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="name">The name.</param>
        protected void OnPropertyChanged(string name)
        {
            // Subscribers are notified first, then the window layout is adjusted;
            // UpdateReportLayout ignores every property name except ShowReport.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            UpdateReportLayout(name);
        }

        private void UpdateReportLayout(string name)
        {
            // Nothing here compares with the previous value, so each assignment of true adds
            // another 200 to Height. For example, analyzing two files in a row that both produce a
            // report makes the window 400 taller.
            if (name == nameof(ShowReport))
            {
                if (_showReport)
                {
                    // Manual sizing is needed before Height is changed, otherwise SizeToContent
                    // would keep recomputing the height from the content.
                    SizeToContent = SizeToContent.Manual;
                    ResizeMode = ResizeMode.CanResizeWithGrip;
                    Height += 200;
                }
                else
                {
                    // Hiding the report sizes the window back to its content height and locks
                    // resizing again.
                    SizeToContent = SizeToContent.Height;
                    ResizeMode = ResizeMode.NoResize;
                }
                UpdateLayout();
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseInterferenceFileWithReportDampers"/> class.
        /// </summary>
        public BrowseInterferenceFileWithReportDampers()
        {
            try
            {
                // Preloader.Load runs before InitializeComponent. Setting DataContext to the
                // window itself lets the XAML bind directly to these properties.
                Preloader.Load();
                InitializeComponent();
                DataContext = this;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Initializes the model data analyzer.
        /// </summary>
        /// <param name="uiApp">The UI application.</param>
        /// <param name="mappingConfiguration">The mapping configuration.</param>
        /// <param name="modelessDomainName"></param>
        public void InitModelDataAnalyzer(UIApplication uiApp, MappingInfo mappingConfiguration, string modelessDomainName)
        {
            // The analyzer is created against the current UI application and immediately reads the
            // dampers already in the document. Later calls such as
            // FilterReadPairsByAlreadyInsertedForHtmRead depend on that state.
            _modelData = new ModelDataAnalyzerOld(new CoBimCoreManager(uiApp, false)) { ModelessDomainName = modelessDomainName };
            _modelData.ExtractExistingDampersFromDocument();
            _mappingConfiguration = mappingConfiguration;
            // Before any HTML is read, proceeding is allowed only when the document already holds
            // inserted pairs.
            ValidElementsExist = !_modelData.InsertedPairs.IsNullOrEmptyIList();
        }

        #endregion

        #region Button_Events

        /// <summary>
        /// Handles the Click event of the buttonBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the current path. Analysis runs only for an existing file that
            // differs from the current one, so picking the same file again does not re-analyze it.
            var tempPath = BrowseUtilities.BrowseForFilePath(_htmlFilePath, FileFilter);
            if (tempPath.FileExists() && tempPath != HtmlFilePath)
            {
                AnalyzeHtml(tempPath);
            }

            // HtmlFilePath takes whatever the browse returned, even when no analysis ran for it.
            HtmlFilePath = tempPath;
        }

        /// <summary>
        /// Handles the Click event of the buttonNext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            // Unlike buttonSkip_Click, Next closes with a positive result without checking whether
            // any read pairs remain.
            DialogResult = true;
            Close();
        }

        

        #endregion
        /// <summary>
        /// Runs the pipeline read, remove already inserted, filter by duct category, filter linked
        /// elements, check mapping, classify for the report, then calculate insertion points. Each
        /// stage removes pairs from _modelData.ReadPairs and appends the rejected ones to a local
        /// list passed by ref. When a stage leaves ReadPairs empty, the progress display is hidden
        /// and a message is shown. In every case the flags and the report are rebuilt at the end.
        /// </summary>
        private void AnalyzeHtml(string path)
        {

            if (_modelData != null)
            {
                var existingPairs = new List<ElementPair>();
                var missingElements = new List<ElementPair>();
                var notSupportedIntersection = new List<ElementPair>();
                var notSupportedElements = new List<ElementPair>();
                var wrongCategories = new List<ElementPair>();
                // Reset on every run so that re-analysis after a configuration edit does not keep
                // pairs that now have a mapping.
                _modelData.MissingConfigs = new List<ElementPair>();
                // When this returns false, no message is shown. The code falls straight through to
                // the flag and report computation below with whatever the read put into the two
                // lists.
                if (_modelData.ReadHtmlAndExtractElementPairs(path, ref existingPairs, ref missingElements))
                {
                    // An empty ReadPairs right after a successful read means every element in the
                    // HTML was missing, which gets its own message.
                    if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                    {
                        _modelData.FilterReadPairsByAlreadyInsertedForHtmRead();
                        if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                        {
                            // The category list holds only the duct curve built-in category, cast
                            // to long. Pairs that this filter sets aside go into missingElements.
                            _modelData.FilterCuttingElementsByCategory(ref missingElements, new List<long> { (long)Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves });
                            if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                            {
                                _modelData.FilterLinkedCuttingElements(ref missingElements);
                                if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                                {
                                    // CheckElementsForAvailableMapping collects pairs without a
                                    // mapping into MissingConfigs, and the next line takes them
                                    // out of ReadPairs.
                                    _mappingConfiguration.CheckElementsForAvailableMapping(_modelData.ReadPairs ,_modelData.MissingConfigs);
                                    _modelData.RemoveElementsFromReadPairs(_modelData.MissingConfigs);
                                    if (!_modelData.MissingConfigs.IsNullOrEmptyIList())
                                    {
                                        // Duplicates are collapsed only after removal from
                                        // ReadPairs, so every unmapped pair leaves ReadPairs, but
                                        // the report lists only pairs the name comparer treats as
                                        // distinct.
                                        _modelData.MissingConfigs = _modelData.MissingConfigs.Distinct(new HostElementPairByNameComparer()).ToList();
                                    }

                                    // When the mapping check removes every pair, no message is
                                    // shown here; those pairs appear only in the report.
                                    if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                                    {
                                        // Each pair classified into one of the four lists is then
                                        // removed from ReadPairs, so only pairs that passed every
                                        // check go on to insertion point calculation.
                                        _modelData.AnalyzeHtmlDataForReport(ref existingPairs, ref missingElements, ref notSupportedElements, ref notSupportedIntersection);
                                        _modelData.RemoveElementsFromReadPairs(existingPairs);
                                        _modelData.RemoveElementsFromReadPairs(missingElements);
                                        _modelData.RemoveElementsFromReadPairs(notSupportedElements);
                                        _modelData.RemoveElementsFromReadPairs(notSupportedIntersection);
                                        if (!_modelData.ReadPairs.IsNullOrEmptyIList())
                                        {
                                            // Pairs whose insertion point cannot be calculated are
                                            // added to notSupportedIntersection and removed in the
                                            // next line, so they show up in the report as well.
                                            _modelData.CalculateInitialInsertionPoints(_modelData.ReadPairs, ref notSupportedIntersection);
                                            _modelData.RemoveElementsFromReadPairs(notSupportedIntersection);
                                            if (_modelData.ReadPairs.IsNullOrEmptyIList())
                                            {
                                                ProgressUtilities.Hide();
                                                MessageBoxService.Show(CutOpeningMui.GetString("messageNoNewDataToProceed"));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ProgressUtilities.Hide();
                                    MessageBoxService.Show(CutOpeningMui.GetString("messageNoNewDataToProceed"));
                                }
                            }
                            else
                            {
                                ProgressUtilities.Hide();
                                MessageBoxService.Show(CutOpeningMui.GetString("messageNoNewDataToProceed"));
                            }
                        }
                        else
                        {

                            ProgressUtilities.Hide();
                            MessageBoxService.Show(CutOpeningMui.GetString("messageNoNewDataToProceed"));
                        }
                    }
                    else
                    {
                        ProgressUtilities.Hide();

                        MessageBoxService.Show(CutOpeningMui.GetString("messageAllHtmlElementsMissing"));
                    }
                }
                // The report is shown when any collected list has entries; assigning it also
                // resizes the window.
                ShowReport = !_modelData.MissingConfigs.IsNullOrEmptyIList() || !wrongCategories.IsNullOrEmptyIList()||!existingPairs.IsNullOrEmptyIList() || !missingElements.IsNullOrEmptyIList() || !notSupportedElements.IsNullOrEmptyIList() || !notSupportedIntersection.IsNullOrEmptyIList();
                ConfigEditAvailable = !_modelData.MissingConfigs.IsNullOrEmptyIList() || !_modelData.ExcludedByConfig.IsNullOrEmptyIList();
                // Enables proceeding only if some pairs survived every stage.
                ValidElementsExist = !_modelData.ReadPairs.IsNullOrEmptyIList();
                // The lists are passed by position, so existingPairs arrives as notFoundElements,
                // missingElements as notSupportedElements, and so on. Only this order matters,
                // because it decides the order in which categories first appear.
                FormReportList(_modelData.MissingConfigs, wrongCategories, existingPairs, missingElements, notSupportedElements, notSupportedIntersection);
            }
            else
            {
                // Reached when InitModelDataAnalyzer has not run yet.
                ProgressUtilities.Hide();
                MessageBoxService.Show(CutOpeningMui.GetString("messageNoConfigurationSelected"));
            }
        }


        /// <summary>
        /// Builds a three-level tree: ExcludeCategory, then ExcludeReason, then cutting element
        /// category name, with the pairs at the bottom. ReportItemsView is replaced only when at
        /// least one category results. Otherwise the last view stays as it is while ShowReport
        /// hides it.
        /// </summary>
        private void FormReportList(List<ElementPair> missingConfigs, List<ElementPair> elementsWithError, List<ElementPair> notFoundElements, List<ElementPair> notSupportedElements,
            List<ElementPair> notSupportedIntersection, List<ElementPair> intersectionNotFound)
        {
            // When nothing is to be shown, ReportItemsView keeps its previous value.
            if (!ShowReport)
                return;
            // Concatenation order is the only ordering the top level gets. Categories are never
            // sorted, so they appear in the order their first pair occurs here, starting with
            // missing configurations.
            var modelDataAll = new List<ElementPair>();
            
            if (!missingConfigs.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(missingConfigs);
            }
            if (!elementsWithError.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(elementsWithError);
            }
            if (!notFoundElements.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(notFoundElements);
            }

            if (!notSupportedElements.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(notSupportedElements);
            }
            if (!notSupportedIntersection.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(notSupportedIntersection);
            }
            if (!intersectionNotFound.IsNullOrEmptyIList())
            {
                modelDataAll.AddRange(intersectionNotFound);
            }


            if (!modelDataAll.IsNullOrEmptyIList())
            {
                // Groups by ExcludeCategory, then splits each group by ExcludeReason and regroups
                // those reason groups under their category key. For example, A(X,R1), B(X,R2),
                // C(X,R1) become X: [R1:{A,C}, R2:{B}].
                var modelItemsExclude = modelDataAll.
             GroupBy( ep => ep.ExcludeCategory).
             SelectMany(groupByCategory => groupByCategory.
             GroupBy(epReason => epReason.ExcludeReason), (groupByCategory, groupByReason) => new { groupByCategory, groupByReason })
             .GroupBy(b => b.groupByCategory.Key, b => b.groupByReason);

                // The query is deferred, so Count() enumerates it here and again in the foreach;
                // the result is never null.
                if (modelItemsExclude != null && modelItemsExclude.Count() > 0)
                {
                    var categoryItems = new List<ReportCategory>();
                    foreach (var item in modelItemsExclude)
                    {
                        if (item != null && item.Count() > 0)
                        {
                            var categoryItem = new ReportCategory(item.Key);
                            categoryItem.CategoryItems = new List<ReportReason>();
                            foreach (var innerItem in item)
                            {
                                if (innerItem != null && innerItem.Count() > 0)
                                {
                                    var reportItem = new ReportReason(innerItem.Key);
                                    reportItem.ExcludedItems = new List<ExcludeItem>();
                                    // Within one reason, pairs are grouped by cutting element
                                    // category name, ordered by that name.
                                    var resultItemsExcludes =
                                       innerItem.ToList()?.GroupBy(ep => ep.CuttingElementCategoryName)
                                       .OrderBy(cuttingCategoryGroup => cuttingCategoryGroup.Key);
                                    if (resultItemsExcludes != null && resultItemsExcludes.Count() > 0)
                                    {
                                        foreach (var resultInnerItems in resultItemsExcludes)
                                        {
                                            var itemCat = new ExcludeItem(resultInnerItems.Key);
                                            // Each leaf group carries a copy of its reason, so it
                                            // can show the reason without reaching its parent
                                            // ReportReason.
                                            itemCat.Reason = reportItem.Reason;
                                            itemCat.Items = new List<ElementPair>();
                                            foreach (var resultInnerInnerItem in resultInnerItems)
                                            {
                                                itemCat.Items.Add(resultInnerInnerItem);
                                            }
                                            if (!itemCat.Items.IsNullOrEmptyIList())
                                            {
                                                // Pairs within a cutting category are listed in Id
                                                // order.
                                                itemCat.Items = itemCat.Items.OrderBy(x => x.Id).ToList();
                                                reportItem.ExcludedItems.Add(itemCat);
                                            }
                                        }
                                    }
                                    if (!reportItem.ExcludedItems.IsNullOrEmptyIList())
                                    {
                                        // This reorders by CategoryName, matching the cutting
                                        // category order produced above.
                                        reportItem.ExcludedItems = reportItem.ExcludedItems.OrderBy(x => x.CategoryName).ToList();
                                        categoryItem.CategoryItems.Add(reportItem);
                                    }
                                }
                            }
                            if (!categoryItem.CategoryItems.IsNullOrEmptyIList())
                            {
                                // Reasons under one category are sorted alphabetically, while
                                // categories themselves keep first-appearance order.
                                categoryItem.CategoryItems = categoryItem.CategoryItems.OrderBy(x => x.Reason).ToList();
                                categoryItems.Add(categoryItem);
                            }
                           
                        }
                    }
                    if (!categoryItems.IsNullOrEmptyIList() )
                    {
                        ReportItemsView = categoryItems;
                    }
                }
                else
                {
                    // Reached only when grouping yields no categories, so the report is hidden.
                    ShowReport = false;
                }
            }
            else
            {
                ShowReport = false;
            }
        }

        #region Button_Click_Event
        /// <summary>
        /// Runs the injected edit command. Only on Result.Succeeded is the mapping re-read from the
        /// current project document and the current file re-analyzed, so the report and flags
        /// reflect the edited mapping.
        /// </summary>
        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            if (EditConfigFunction != null)
            {
                if (EditConfigFunction(_modelData.DocManager.DocH.UiApp) == Result.Succeeded)
                {
                    // The mapping is loaded again from the document instead of reusing the old
                    // instance, because the edit may have changed it.
                    _mappingConfiguration = MappingPersistance.ReadDampertMappingInfoForDocument(_modelData.DocManager.DocH.CurrentProjectDocument);
                    // Re-analysis runs only when a file was already chosen and still exists.
                    if (HtmlFilePath.FileExists())
                    {
                        AnalyzeHtml(HtmlFilePath);
                    }
                }
            }
            else
            {
                // A caller that never set EditConfigFunction gets a fixed English message here
                // instead of a localized one.
                ProgressUtilities.Hide();

                MessageBoxService.Show("Edit function was not assigned");
            }
        }
        #endregion

        /// <summary>
        /// Closes with a positive result only when pairs remain to insert. Otherwise it shows the
        /// same "no new data" message as the analysis does.
        /// </summary>
        private void buttonSkip_Click(object sender, RoutedEventArgs e)
        {
            if (_modelData != null && !_modelData.ReadPairs.IsNullOrEmptyIList())
            {
                DialogResult = true;
                Close();
            }
            else
            {
                ProgressUtilities.Hide();
                MessageBoxService.Show(CutOpeningMui.GetString("messageNoNewDataToProceed"));
            }
        }
    }
}
