/*
 * Builds the tree for a configuration window from one shared ConfigurationVM. The tree has a node
 * for main settings, a node for insulation, and one node for each duct, pipe, cable tray, conduit
 * and beam category. Each node carries its tabs, a caption, an icon and a notification flag. The
 * constructor stores the configuration, subscribes to its PropertyChanged event and then fills
 * TreeNodes. Filling ends by running the same handler once, so every tab's images are refreshed
 * through reflection at start and again after each configuration property change. Save, save-as
 * and rename write nothing themselves; each publishes the live configuration object as a Prism
 * event.
 */
#region

using System.ComponentModel;
using System.Linq;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using FenteTia.CommonControls.UI.TreeConfiguration.Classes;
using FenteTia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using FenteTia.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using FenteTia.CutOpening.Mui;

#endregion

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;

/// <summary>
/// Settings window view model. The configuration handed to the base constructor is the same object
/// whose sub-objects become the Data of every node and tab added below.
/// </summary>
public class ConfigurationTreeWindowVM : TreeWindowVM
{
    /// <summary>
    /// Assigned once in the constructor and read only by the three publishing overrides, which use
    /// it to look up Prism events.
    /// </summary>
    private IEventAggregator _eventAggregator;

    /// <summary>
    /// The reflection refresh passes this property rather than the field. Either way, tabs receive
    /// whatever object _sas holds at the time of the refresh.
    /// </summary>
    public ConfigurationVM SAS
    {
        get { return _sas; }
        // Assigning here changes what the refresh and CollectCurrentConfiguration use. The
        // PropertyChanged subscription and the Data references set in InitTabs stay on the
        // instance given to the constructor.
        set { _sas = value; }
    }

    /// <summary>
    /// The constructor replaces this initial instance before anything reads the field.
    /// </summary>
    private ConfigurationVM _sas = new();
    private DocumentContainer _docH;

    /// <summary>
    /// Order matters here. _sas must be assigned before InitTabs, because every node and tab takes
    /// its Data and flags from it. The subscription also comes first, but InitTabs still runs the
    /// refresh itself rather than waiting for an event.
    /// </summary>
    public ConfigurationTreeWindowVM(IEventAggregator eventAggregator, DocumentContainer docH,
        ConfigurationVM sas) : base(sas)
    {
        _eventAggregator = eventAggregator;
        _docH = docH;
        _sas = sas;
        // A property change on the configuration object, whatever property it names, triggers a
        // full image refresh across every tab. The handler never looks at the event arguments.
        _sas.PropertyChanged += SettingsChangeed;
        InitTabs();
    }

    /// <summary>
    /// Adds thirteen nodes in a fixed order: main settings, insulation settings, three duct shapes,
    /// five pipe systems, cable trays, conduits and beams. Every category node after insulation
    /// gets three tabs: cut offsets, join openings, interference. Notification flags are read once
    /// here. Nothing in this class recomputes them later, so a flag changed after construction does
    /// not reach these nodes or tabs through this code.
    /// </summary>
    private void InitTabs()
    {
        #region Main Settings

        // The main settings node has one tab. The tab and the node both point at the same
        // MainSettings object.
        var mainSettingsTab = new MainSettingsTab();
        mainSettingsTab.Data = _sas.MainSettings;

        var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            mainSettingsTab
        };
        // CutOpeningMui.GetString takes a resource key together with English caption text. The
        // third constructor argument is a fixed identifier string, separate from the translated
        // caption. ImageResourceName uses WPF pack URI syntax, which addresses a resource inside
        // the named assembly.
        var node = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionMainSettings", "Main Settings"), tabs, "MainSettings")
        {
            ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\MainSettings.png"
        };
        node.Data = _sas.MainSettings;
        // The flag's value is copied once at construction; it is not kept in step with
        // MainSettings afterwards.
        node.ShowNotificationCircle = _sas.MainSettings.ShowNotificationCircle;
        TreeNodes.Add(node);

        #endregion

        #region Insulation Settings

        // The insulation tab constructor takes a side image URI, a caption and a tooltip image
        // URI. Ducts get the rectangular illustrations and pipes the round ones.
        var insulationSettings = new InsulationSettingTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\InsulationConfigRect.png", CutOpeningMui.GetString("globalCaptionDucts", "Ducts"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\InsulationConfigRectToolTip.png");
        // The tab's Data is the duct insulation group itself. The offset, join and interference
        // tabs of all three duct nodes receive this same object later.
        insulationSettings.Data = _sas.InsulationSettings.DuctsInsulations;
        insulationSettings.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.ShowNotificationCircle;
        // Same construction for pipes. Its Data, PipesInsulations, is the group that all five pipe
        // category nodes later give to their tabs.
        var insulationSettingsRound = new InsulationSettingTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\InsulationConfigRound.png", CutOpeningMui.GetString("globalCaptionPipes", "Pipes"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\InsulationConfigRoundToolTip.png");
        insulationSettingsRound.Data = _sas.InsulationSettings.PipesInsulations;
        insulationSettingsRound.ShowNotificationCircle = _sas.InsulationSettings.PipesInsulations.ShowNotificationCircle;

        // Only ducts and pipes get insulation tabs. The cable tray, conduit and beam insulation
        // groups appear only in their own category nodes further down.
        var tabsInsulationSettings = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            insulationSettings,
            insulationSettingsRound
        };
        var nodeInsulationSettings =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionInsulationSettings", "Insulation Settings"), tabsInsulationSettings, "InsulationSettings")
            {
                ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\InsulationConfig.png"
            };
        // The node's Data is the parent InsulationSettings object, while each of its tabs holds
        // one child group.
        nodeInsulationSettings.Data = _sas.InsulationSettings;
        // The node shows a circle if either child group does. For example, ducts false and pipes
        // true gives true. The cable tray, conduit and beam groups are not part of this check.
        nodeInsulationSettings.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.ShowNotificationCircle ||
                                                        _sas.InsulationSettings.PipesInsulations.ShowNotificationCircle;
        TreeNodes.Add(nodeInsulationSettings);

        #endregion

        #region Rectangular Ducts

        // Same three-argument constructor as the insulation tab: side image, caption, tooltip
        // image.
        var ductOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\RectangularDuctOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\RectangularDuctOpeningToolTip.png");
        // Data is the whole duct insulation group, not the rectangular duct config. Round and oval
        // offset tabs get the same object, so the split by shape happens only inside each
        // insulation entry, through GetOffsetJoinInterferenceSettingsVM and its category argument.
        ductOffset.Data = _sas.InsulationSettings.DuctsInsulations;
        // The tab shows a circle if at least one insulation entry has rectangular-duct settings
        // whose Offsets is non-null and shows a circle. The && chain short-circuits, so a null
        // lookup stops before .Offsets is read. The lookup can run up to three times per entry.
        // Example: entry A's lookup returns null, giving false, and entry B's
        // Offsets.ShowNotificationCircle is true, so the tab shows a circle. An empty Insulations
        // collection gives false.
        ductOffset.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).Offsets != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).Offsets.ShowNotificationCircle);

        // The join tab constructor takes no images or caption, unlike the offsets tab.
        var ductJoin = new JoinOpeningsTab();
        ductJoin.Data = _sas.InsulationSettings.DuctsInsulations;
        // Same null-guarded test as the offsets check, reading the JoinOpenings sub-settings of
        // the rectangular-duct entry.
        ductJoin.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).JoinOpenings != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).JoinOpenings
                    .ShowNotificationCircle);

        // The interference tab is also built with no arguments. Its flag checks the Interference
        // sub-settings.
        var ductInterference = new InterferenceTab();
        ductInterference.Data = _sas.InsulationSettings.DuctsInsulations;
        ductInterference.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).Interference != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RectangularDuct).Interference
                    .ShowNotificationCircle);


        // The order of this collection is the tab order under the node: offsets, join,
        // interference.
        var rectangularDuctTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            ductOffset,
            ductJoin,
            ductInterference
        };
        // The caption key and identifier string differ for each category. All three duct nodes
        // share the same "Cut Offsets" key for their first tab.
        var rectangularDuctNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionRectangularDucts", "Rectangular Ducts"), rectangularDuctTabs, "RectangularDucts");
        // The node's Data is the rectangular duct config, while its tabs hold the duct insulation
        // group.
        rectangularDuctNode.Data = _sas.RectangularDuctsConfig;
        // The node's circle comes only from the config flag and does not depend on the three tab
        // flags above. A tab can therefore show a circle while its node does not.
        rectangularDuctNode.ShowNotificationCircle = _sas.RectangularDuctsConfig.ShowNotificationCircle;
        rectangularDuctNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\RectangularDucts.png";
        TreeNodes.Add(rectangularDuctNode);

        #endregion

        #region Round Ducts

        // Round ducts repeat the rectangular block with round images. Every lookup gets
        // ElementCategory.RoundDuct.
        var roundDuctOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\RoundDuctOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\RoundDuctOpeningToolTip.png");
        roundDuctOffset.Data = _sas.InsulationSettings.DuctsInsulations;
        // Only the category argument differs from the rectangular check. A mismatched category
        // would make this tab reflect another shape's settings inside the same shared entries.
        roundDuctOffset.ShowNotificationCircle =
            _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).Offsets.ShowNotificationCircle);

        var roundDuctJoin = new JoinOpeningsTab();
        roundDuctJoin.Data = _sas.InsulationSettings.DuctsInsulations;
        roundDuctJoin.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).JoinOpenings != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).JoinOpenings.ShowNotificationCircle);

        var roundDuctInterference = new InterferenceTab();
        roundDuctInterference.Data = _sas.InsulationSettings.DuctsInsulations;
        roundDuctInterference.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).Interference != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.RoundDuct).Interference
                    .ShowNotificationCircle);

        var roundDuctTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            roundDuctOffset,
            roundDuctJoin,
            roundDuctInterference
        };
        // The node's Data is RoundDuctsConfig, and its circle is that config's own flag.
        var roundDuctNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionRoundDucts", "Round Ducts"), roundDuctTabs, "RoundDucts");
        roundDuctNode.Data = _sas.RoundDuctsConfig;
        roundDuctNode.ShowNotificationCircle = _sas.RoundDuctsConfig.ShowNotificationCircle;
        roundDuctNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\RoundDucts.png";
        TreeNodes.Add(roundDuctNode);

        #endregion

        #region Oval Ducts

        // Oval ducts follow the same pattern, passing ElementCategory.OvalDuct and using the oval
        // side and tooltip images.
        var ovalDuctOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\OvalDuctOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\OvalDuctOpeningToolTip.png");
        ovalDuctOffset.Data = _sas.InsulationSettings.DuctsInsulations;
        ovalDuctOffset.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).Offsets != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).Offsets.ShowNotificationCircle);

        var ovalDuctJoin = new JoinOpeningsTab();
        ovalDuctJoin.Data = _sas.InsulationSettings.DuctsInsulations;
        ovalDuctJoin.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).JoinOpenings != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).JoinOpenings.ShowNotificationCircle);

        var ovalDuctInterference = new InterferenceTab();
        ovalDuctInterference.Data = _sas.InsulationSettings.DuctsInsulations;
        ovalDuctInterference.ShowNotificationCircle = _sas.InsulationSettings.DuctsInsulations.Insulations.Any(
            x =>
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct) != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).Interference != null &&
                x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.OvalDuct).Interference.ShowNotificationCircle);

        var ovalDuctTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            ovalDuctOffset,
            ovalDuctJoin,
            ovalDuctInterference
        };
        // The node's Data and circle come from OvalDuctsConfig.
        var ovalsDuctNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionOvalDucts", "Oval Ducts"), ovalDuctTabs, "OvalDucts");
        ovalsDuctNode.Data = _sas.OvalDuctsConfig;
        ovalsDuctNode.ShowNotificationCircle = _sas.OvalDuctsConfig.ShowNotificationCircle;
        ovalsDuctNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\OvalDuct.png";
        TreeNodes.Add(ovalsDuctNode);

        #endregion

        #region Fire Protection Pipes

        // All five pipe blocks use the same PipeOpening side and tooltip images and the same
        // PipesInsulations group. They differ only in the ElementCategory passed to the lookups
        // and in the config given to the node.
        var pipeFireProtectionOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\PipeOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\PipeOpeningToolTip.png");
        pipeFireProtectionOffset.Data = _sas.InsulationSettings.PipesInsulations;
        // Fire protection tabs check entries under ElementCategory.PipeFireProtection. Entries
        // whose lookup returns null count as false.
        pipeFireProtectionOffset.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).Offsets
                        .ShowNotificationCircle);

        var pipeFireProtectionJoin = new JoinOpeningsTab();
        pipeFireProtectionJoin.Data = _sas.InsulationSettings.PipesInsulations;
        pipeFireProtectionJoin.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).JoinOpenings != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).JoinOpenings
                        .ShowNotificationCircle);

        var pipeFireProtectionInterference = new InterferenceTab();
        pipeFireProtectionInterference.Data = _sas.InsulationSettings.PipesInsulations;
        pipeFireProtectionInterference.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).Interference != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeFireProtection).Interference
                        .ShowNotificationCircle);

        var pipeFireProtectionTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            pipeFireProtectionOffset,
            pipeFireProtectionJoin,
            pipeFireProtectionInterference
        };
        // The node's Data is PipesFireProtectionConfig, and its circle is that config's flag, not
        // the tab results.
        var pipeFireProtectionNode =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionPipesFireProtection", "Pipes: Fire Protection"), pipeFireProtectionTabs, "PipesFireProtection");
        pipeFireProtectionNode.Data = _sas.PipesFireProtectionConfig;
        pipeFireProtectionNode.ShowNotificationCircle = _sas.PipesFireProtectionConfig.ShowNotificationCircle;
        pipeFireProtectionNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Pipes.png";
        TreeNodes.Add(pipeFireProtectionNode);

        #endregion

        #region Plumbing Pipes

        // The plumbing block is the same, with ElementCategory.PipePlumbing in every lookup.
        var pipePlumbingOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\PipeOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\PipeOpeningToolTip.png");
        pipePlumbingOffset.Data = _sas.InsulationSettings.PipesInsulations;
        pipePlumbingOffset.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).Offsets.ShowNotificationCircle);

        var pipePlumbingJoin = new JoinOpeningsTab();
        pipePlumbingJoin.Data = _sas.InsulationSettings.PipesInsulations;
        pipePlumbingJoin.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).JoinOpenings != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).JoinOpenings
                        .ShowNotificationCircle);

        var pipePlumbingInterference = new InterferenceTab();
        pipePlumbingInterference.Data = _sas.InsulationSettings.PipesInsulations;
        pipePlumbingInterference.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).Interference != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipePlumbing).Interference
                        .ShowNotificationCircle);

        var pipePlumbingTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            pipePlumbingOffset,
            pipePlumbingJoin,
            pipePlumbingInterference
        };
        // The node's Data and circle come from PipesPlumbingConfig.
        var pipePlumbingNode =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionPipesPlumbing", "Pipes: Plumbing"), pipePlumbingTabs, "PipesPlumbing");
        pipePlumbingNode.Data = _sas.PipesPlumbingConfig;
        pipePlumbingNode.ShowNotificationCircle = _sas.PipesPlumbingConfig.ShowNotificationCircle;
        pipePlumbingNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Pipes.png";
        TreeNodes.Add(pipePlumbingNode);

        #endregion

        #region Sanitary Pipes

        // The sanitary block passes ElementCategory.PipeSanitary.
        var pipeSanitaryOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\PipeOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\PipeOpeningToolTip.png");
        pipeSanitaryOffset.Data = _sas.InsulationSettings.PipesInsulations;
        pipeSanitaryOffset.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).Offsets.ShowNotificationCircle);

        var pipeSanitaryJoin = new JoinOpeningsTab();
        pipeSanitaryJoin.Data = _sas.InsulationSettings.PipesInsulations;
        pipeSanitaryJoin.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).JoinOpenings != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).JoinOpenings
                        .ShowNotificationCircle);

        var pipeSanitaryInterference = new InterferenceTab();
        pipeSanitaryInterference.Data = _sas.InsulationSettings.PipesInsulations;
        pipeSanitaryInterference.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).Interference != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeSanitary).Interference
                        .ShowNotificationCircle);

        var pipeSanitaryTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            pipeSanitaryOffset,
            pipeSanitaryJoin,
            pipeSanitaryInterference
        };
        // The node's Data and circle come from PipesSanitaryConfig.
        var pipeSanitaryNode =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionPipesSanitary", "Pipes: Sanitary"), pipeSanitaryTabs, "PipesSanitary");
        pipeSanitaryNode.Data = _sas.PipesSanitaryConfig;
        pipeSanitaryNode.ShowNotificationCircle = _sas.PipesSanitaryConfig.ShowNotificationCircle;
        pipeSanitaryNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Pipes.png";
        TreeNodes.Add(pipeSanitaryNode);

        #endregion

        #region Hydronic Pipes

        // The hydronic block passes ElementCategory.PipeHydronic.
        var pipeHydronicOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\PipeOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\PipeOpeningToolTip.png");
        pipeHydronicOffset.Data = _sas.InsulationSettings.PipesInsulations;
        pipeHydronicOffset.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).Offsets.ShowNotificationCircle);

        var pipeHydronicJoin = new JoinOpeningsTab();
        pipeHydronicJoin.Data = _sas.InsulationSettings.PipesInsulations;
        pipeHydronicJoin.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).JoinOpenings != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).JoinOpenings
                        .ShowNotificationCircle);

        var pipeHydronicInterference = new InterferenceTab();
        pipeHydronicInterference.Data = _sas.InsulationSettings.PipesInsulations;
        pipeHydronicInterference.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).Interference != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeHydronic).Interference
                        .ShowNotificationCircle);

        var pipeHydronicTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            pipeHydronicOffset,
            pipeHydronicJoin,
            pipeHydronicInterference
        };
        // The node's Data and circle come from PipesHydronicConfig.
        var pipeHydronicNode =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionPipesHydronic", "Pipes: Hydronic"), pipeHydronicTabs, "PipesHydronic");
        pipeHydronicNode.Data = _sas.PipesHydronicConfig;
        pipeHydronicNode.ShowNotificationCircle = _sas.PipesHydronicConfig.ShowNotificationCircle;
        pipeHydronicNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Pipes.png";
        TreeNodes.Add(pipeHydronicNode);

        #endregion

        #region Other Pipes

        // The block for other pipes passes ElementCategory.PipeOther.
        var pipeOtherOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\PipeOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\PipeOpeningToolTip.png");
        pipeOtherOffset.Data = _sas.InsulationSettings.PipesInsulations;
        pipeOtherOffset.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).Offsets != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).Offsets.ShowNotificationCircle);

        var pipeOtherJoin = new JoinOpeningsTab();
        pipeOtherJoin.Data = _sas.InsulationSettings.PipesInsulations;
        pipeOtherJoin.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).JoinOpenings != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).JoinOpenings
                        .ShowNotificationCircle);

        var pipeOtherInterference = new InterferenceTab();
        pipeOtherInterference.Data = _sas.InsulationSettings.PipesInsulations;
        pipeOtherInterference.ShowNotificationCircle =
            _sas.InsulationSettings.PipesInsulations.Insulations.Any(
                x =>
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther) != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).Interference != null &&
                    x.GetOffsetJoinInterferenceSettingsVM(ElementCategory.PipeOther).Interference
                        .ShowNotificationCircle);

        var pipeOtherTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            pipeOtherOffset,
            pipeOtherJoin,
            pipeOtherInterference
        };
        // The node's Data and circle come from PipesOtherConfig. This is the last of the five pipe
        // nodes that share PipesInsulations.
        var pipeOtherNode =
            new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionPipesOther", "Pipes: Other"), pipeOtherTabs, "PipesOther");
        pipeOtherNode.Data = _sas.PipesOtherConfig;
        pipeOtherNode.ShowNotificationCircle = _sas.PipesOtherConfig.ShowNotificationCircle;
        pipeOtherNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Pipes.png";
        TreeNodes.Add(pipeOtherNode);

        #endregion

        #region Cable Trays

        // Cable trays have their own CableTraysInsulations group and no category lookup. Each
        // entry exposes OffsetJoinInterferenceSettings directly.
        var cableTrayOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\CableTrayOffset.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\CableTrayOffsetToolTip.png");
        cableTrayOffset.Data = _sas.InsulationSettings.CableTraysInsulations;
        // An entry whose OffsetJoinInterferenceSettings or Offsets is null contributes false. The
        // tab shows a circle only if some entry's Offsets flag is true.
        cableTrayOffset.ShowNotificationCircle =
            _sas.InsulationSettings.CableTraysInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Offsets != null &&
                    x.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle);

        var cableTrayJoin = new JoinOpeningsTab();
        cableTrayJoin.Data = _sas.InsulationSettings.CableTraysInsulations;
        cableTrayJoin.ShowNotificationCircle =
            _sas.InsulationSettings.CableTraysInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle);

        var cableTrayInterference = new InterferenceTab();
        cableTrayInterference.Data = _sas.InsulationSettings.CableTraysInsulations;
        cableTrayInterference.ShowNotificationCircle =
            _sas.InsulationSettings.CableTraysInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Interference != null &&
                    x.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle);

        var cableTrayTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            cableTrayOffset,
            cableTrayJoin,
            cableTrayInterference
        };
        // The node's Data and circle come from CableTraysConfig.
        var cableTrayNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionCableTrays", "Cable Trays"), cableTrayTabs, "CableTrays");
        cableTrayNode.Data = _sas.CableTraysConfig;
        cableTrayNode.ShowNotificationCircle = _sas.CableTraysConfig.ShowNotificationCircle;
        cableTrayNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\CableTrays.png";
        TreeNodes.Add(cableTrayNode);

        #endregion

        #region Conduits

        // Conduits repeat the cable tray pattern over ConduitsInsulations, with their own side and
        // tooltip images.
        var conduitOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\ConduitOpening.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\ConduitOpeningToolTip.png");
        conduitOffset.Data = _sas.InsulationSettings.ConduitsInsulations;
        conduitOffset.ShowNotificationCircle =
            _sas.InsulationSettings.ConduitsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Offsets != null &&
                    x.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle);

        var conduitJoin = new JoinOpeningsTab();
        conduitJoin.Data = _sas.InsulationSettings.ConduitsInsulations;
        conduitJoin.ShowNotificationCircle =
            _sas.InsulationSettings.ConduitsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle);

        var conduitInterference = new InterferenceTab();
        conduitInterference.Data = _sas.InsulationSettings.ConduitsInsulations;
        conduitInterference.ShowNotificationCircle =
            _sas.InsulationSettings.ConduitsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Interference != null &&
                    x.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle);

        var conduitTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            conduitOffset,
            conduitJoin,
            conduitInterference
        };
        // The node's Data and circle come from ConduitsConfig.
        var conduitNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionConduits", "Conduits"), conduitTabs, "Conduits");
        conduitNode.Data = _sas.ConduitsConfig;
        conduitNode.ShowNotificationCircle = _sas.ConduitsConfig.ShowNotificationCircle;
        conduitNode.ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Conduits.png";
        TreeNodes.Add(conduitNode);

        #endregion

        #region Beams

        // Beams reuse the cable tray side and tooltip images, but read the BeamsInsulations group.
        var beamOffset = new OffsetsTab("pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\CableTrayOffset.png", CutOpeningMui.GetString("globalCaptionCutOffsets", "Cut Offsets"), "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\ToolTips\\CableTrayOffsetToolTip.png");
        beamOffset.Data = _sas.InsulationSettings.BeamsInsulations;
        beamOffset.ShowNotificationCircle =
            _sas.InsulationSettings.BeamsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Offsets != null &&
                    x.OffsetJoinInterferenceSettings.Offsets.ShowNotificationCircle);

        var beamJoin = new JoinOpeningsTab();
        beamJoin.Data = _sas.InsulationSettings.BeamsInsulations;
        beamJoin.ShowNotificationCircle =
            _sas.InsulationSettings.BeamsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings != null &&
                    x.OffsetJoinInterferenceSettings.JoinOpenings.ShowNotificationCircle);

        var beamInterference = new InterferenceTab();
        beamInterference.Data = _sas.InsulationSettings.BeamsInsulations;
        beamInterference.ShowNotificationCircle =
            _sas.InsulationSettings.BeamsInsulations.Insulations.Any(
                x =>
                    x.OffsetJoinInterferenceSettings != null &&
                    x.OffsetJoinInterferenceSettings.Interference != null &&
                    x.OffsetJoinInterferenceSettings.Interference.ShowNotificationCircle);

        var beamTabs = new ObservableCollectionEx<ITreeViewTabProvider>
        {
            beamOffset,
            beamJoin,
            beamInterference
        };
        // An object initializer sets Data, the circle and the icon. These assignments run right
        // after the constructor, the same as the separate assignments in the other blocks.
        var beamNode = new TreeViewNodeProvider(CutOpeningMui.GetString("globalCaptionBeams", "Beams"), beamTabs, "Beams")
        {
            Data = _sas.BeamsConfig,
            ShowNotificationCircle = _sas.BeamsConfig.ShowNotificationCircle,
            ImageResourceName = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Tree\\Beams64x64.png"
        };

        // Beams is the last node added, so it is the last node in TreeNodes.
        TreeNodes.Add(beamNode);

        #endregion
        
        // Runs the handler once with null arguments to set the initial tab images. It must come
        // after the last TreeNodes.Add, because the handler only visits nodes already in the
        // collection.
        SettingsChangeed(null, null);
    }

    /// <summary>
    /// Refresh handler. It ignores sender and e, which is why the null call from InitTabs works.
    /// </summary>
    public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // A foreach with an explicit type casts each item. An item of another type throws
            // InvalidCastException, which the outer catch absorbs, and the remaining nodes are
            // then skipped.
            foreach (TreeViewNodeProvider node in TreeNodes)
            {
                // Visits each tab of the node in the order the tab collection holds them.
                foreach (ITreeViewTabProvider tab in node.TabsProvider)
                {
                    try
                    {
                        // GetMethod looks for a public method named RefreshTabImages. If a tab
                        // type has none, GetMethod returns null and Invoke throws
                        // NullReferenceException; an overloaded name throws
                        // AmbiguousMatchException. An exception raised inside the method arrives
                        // wrapped in TargetInvocationException. The inner catch discards all of
                        // these, so one failing tab does not stop the others. The collection
                        // expression builds the argument array with SAS as its only element, so
                        // the method must take one parameter that accepts a ConfigurationVM.
                        tab.GetType().GetMethod("RefreshTabImages").Invoke(tab, [SAS]);
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// GetEvent returns the aggregator's single instance of RepositorySaveEvent for
    /// ConfigurationVM, and Publish hands the payload to that event's subscribers. This class does
    /// no saving itself.
    /// </summary>
    public override void SaveConfig()
    {
        _eventAggregator.GetEvent<RepositorySaveEvent<ConfigurationVM>>()
            .Publish(CollectCurrentConfiguration());
    }

    /// <summary>
    /// Same payload as SaveConfig. Subscribers can tell the requests apart only by the event type,
    /// here RepositorySaveAsEvent.
    /// </summary>
    public override void SaveAsConfig()
    {
        _eventAggregator.GetEvent<RepositorySaveAsEvent<ConfigurationVM>>()
            .Publish(CollectCurrentConfiguration());
    }

    /// <summary>
    /// Rename also publishes the whole configuration, not just a name, through
    /// RepositoryRenameEvent.
    /// </summary>
    public override void RenameConfig()
    {
        _eventAggregator.GetEvent<RepositoryRenameEvent<ConfigurationVM>>()
            .Publish(CollectCurrentConfiguration());
    }

    /// <summary>
    /// Returns the field itself, not a copy. Event subscribers get the same instance that the nodes
    /// and tabs reference, so changes either side makes are visible to the other.
    /// </summary>
    public ConfigurationVM CollectCurrentConfiguration()
    {
        return _sas;
    }
}
