/*
 * Builds the cut-opening menu commands. Callers get an instance only through the static Create,
 * since both constructors are private. Create passes the event aggregator, document container and
 * task executor to the base provider, then stores the view model, core controller and progress
 * reporter that Provide hands to the commands. Provide lazily yields twelve cut-opening commands
 * sharing one "Functions" group, then the base provider's commands, wiring any ChangeValueCommand
 * to the core controller. RightSideMenuOrder turns a command Uid into its position in a fixed
 * static list, and the commands use that position when building their Id.
 */
using System;
using System.Collections.Generic;
using FenteTia.BimTreeCore.ViewModels.MenuManager;
using FenteTia.BimTreeCore.ViewModels.MenuManager.DataGridCommands;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Controllers.ConfigurationProcessings;
using FenteTia.CutOpening.UI.ViewModels;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    public class UiCommandsProviderCo : GeneralUiCommandsProvider
    {
        #region Fields

        private IEventAggregator _eventAggregator;
        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        private ManageOpeningsViewModel _parentVm;
        private CoreController _core;
        private CommonControls.UI.Progress.IProgressReportService _progressReportService;

        #endregion

        #region Properties

        /// <summary>
        /// Uid of the shared menu group that every command from Provide is assigned to.
        /// </summary>
        public static string CutOpeningMenuItemsGroupUid = "CutOpeningFunctions";

        #endregion

        #region Static
        public static MenuItemIdentification CreateCoMenuGroup(int priority = int.MinValue)
        {
            // Uses the localized "Functions" label and the group Uid, with the given priority.
            return MenuItemIdentification.Create(CutOpeningMui.GetString("labelFunctions", "Functions"), CutOpeningMenuItemsGroupUid, priority);
        }

        /// <summary>
        /// The index of each Uid in this list is its right-side menu position.
        /// EditConfigurationCommand is 0 and DeleteInvalidOpeningCommand is 10. The list has eleven
        /// entries, so any other Uid gets no position.
        /// </summary>
        private static List<string> _rightSideMenuItemsOrderedList = new()
        {
            EditConfigurationCommand.Uid,
            RunInterferenceCommand.Uid,
            ReviewCurrentDocumentItemsCommand.Uid,
            AppendFoundOpeningsCommand.Uid,
            AddMissingConfigurationCommand.Uid,
            ApplyNewConfigurationCommand.Uid,
            InsertOpeningsCommand.Uid,
            AgreeWithLastChangesCommand.Uid,
            UndoLastChangesCommand.Uid,
            ExportCurrentOpeningsCommand.Uid,
            DeleteInvalidOpeningCommand.Uid
        };

        #endregion

        #region Constructor

        private UiCommandsProviderCo() { }

        /// <summary>
        /// Only the three base-provider dependencies are taken here. The remaining ones are set by
        /// Create.
        /// </summary>
        private UiCommandsProviderCo(IEventAggregator eventAggregator, DocumentContainer docH,
            IExecutor<Action> taskExecutor) : base(eventAggregator, docH, taskExecutor)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _taskExecutor = taskExecutor;
        }
        /// <summary>
        /// The three setters run right after construction, before the instance is returned. Provide
        /// reads _parentVm, _core and _progressReportService, so they must be in place before
        /// enumeration.
        /// </summary>
        public static UiCommandsProviderCo Create(IEventAggregator eventAggregator, DocumentContainer docH,
            IExecutor<Action> taskExecutor, ManageOpeningsViewModel parentVm, CoreController coCore, CommonControls.UI.Progress.IProgressReportService progressReportService)
        {
            var instance =
                new UiCommandsProviderCo(eventAggregator, docH, taskExecutor);
            instance.SetManageOpeningsVm(parentVm);
            instance.SetCoreController(coCore);
            instance.SetProgressReporter(progressReportService);
            return instance;
        }

        private void SetCoreController(CoreController coCore)
        {
            _core = coCore;
        }

        private void SetManageOpeningsVm(ManageOpeningsViewModel vm)
        {
            _parentVm = vm;
        }
        private void SetProgressReporter(CommonControls.UI.Progress.IProgressReportService progressReportService)
        {
            _progressReportService = progressReportService;
        }

        #endregion

        /// <summary>
        /// This is an iterator, so no command is built until the result is enumerated. Each
        /// enumeration builds new command instances from the field values current at that time.
        /// </summary>
        public override IEnumerable<IUiCommand> Provide()
    {
            // One group instance is created per enumeration and shared by all cut-opening commands
            // yielded below.
            var group = CreateCoMenuGroup();
            yield return new RunInterferenceCommand(_parentVm, _eventAggregator, _taskExecutor, _core)
                .SetGroup(group);
            yield return new ReviewCurrentDocumentItemsCommand(_parentVm, _eventAggregator, _core)
                .SetGroup(group);
            yield return new ImportOpeningsRequestCommand(_parentVm, _eventAggregator, _core).SetGroup(group);
            yield return new ExportCurrentOpeningsCommand(_parentVm, _eventAggregator, _taskExecutor, _core)
                .SetGroup(group);
            // PersistSettings is read from the view model at the moment enumeration reaches this
            // command.
            yield return new InsertOpeningsCommand(_parentVm, _eventAggregator, _taskExecutor, _core,
                _parentVm.PersistSettings).SetGroup(group);
            yield return new AppendFoundOpeningsCommand(_parentVm, _eventAggregator, _core).SetGroup(group);
            yield return new AgreeWithLastChangesCommand(_parentVm, _eventAggregator, _taskExecutor, _core)
                .SetGroup(group);
            yield return new UndoLastChangesCommand(_parentVm, _eventAggregator, _taskExecutor, _core)
                .SetGroup(group);
            yield return new ApplyNewConfigurationCommand(_parentVm, _eventAggregator, _core).SetGroup(group);
            yield return new DeleteInvalidOpeningCommand(_parentVm, _eventAggregator, _taskExecutor, _core)
                .SetGroup(group);

            // A single configuration controller over the core controller is shared by the
            // add-missing and edit configuration commands.
            var configurationController = new ConfigurationViewModelController(_core);
            yield return new AddMissingConfigurationCommand(_parentVm, _eventAggregator, configurationController)
                .SetGroup(group);
            yield return new EditConfigurationCommand(_parentVm, _eventAggregator, configurationController)
                .SetGroup(group);

            // The base provider's commands follow the cut-opening ones in the sequence.
            foreach (var item in base.Provide())
            {
                // A ChangeValueCommand is wired only when a core controller exists. It gets the
                // core's ParameterOnBeginChanged as its before-transaction action, plus the
                // progress reporter. Other items, and every item when _core is null, pass through
                // unchanged.
                if (_core != null && item is ChangeValueCommand changeCommand)
                {
                    changeCommand.SetBeforeActionForTransaction(_core.ParameterOnBeginChanged);
                    changeCommand.SetProgressReporter(_progressReportService);
                }
                yield return item;
            }
        }

        public static int RightSideMenuOrder(string commandUid)
        {
            // Linear search over the ordered list. An absent Uid yields -1.
            return _rightSideMenuItemsOrderedList.FindIndex(x => x == commandUid);
        }
    }
}
