/*
 * Holds the display options for clash pairs in the CutOpening bim tree, seeded from
 * CutOpeningBimTreeSettings at construction. Changing the section box flag publishes
 * DynamicSectionBoxActivatedEvent with the new value. Changing any of the three visibility flags
 * publishes a ShowElementsEvent without a payload. The tree ordering publishes nothing through the
 * aggregator.
 */
using FenteTia.CutOpening.BL.Repos;
using FenteTia.CutOpening.Domain.DTO.BimSettings;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.UI.Events;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.UI.ViewModels.PairsVisibility
{
    /// <summary>
    /// View Model of the pair display settings used in CutOpening plugin
    /// </summary>
    public class PairDisplaySettingsViewModel : ViewModelBase
    {
        #region Public fields and Properties

        /// <summary>
        /// Event aggregator object
        /// </summary>
        private IEventAggregator _eventAggregator;
        public IEventAggregator EventAggregator { get => _eventAggregator; set { _eventAggregator = value; } } // Setter is necessary because of the binding for Popup UserControl

        /// <summary>
        /// All flags default to true until the constructor overwrites them from the settings.
        /// </summary>
        private bool _showDynamicSectionBox = true;
        /// <summary>
        /// Flag that controls whether Dynamic section box should be enabled before presenting the bim tree or not
        /// </summary>
        public bool ShowDynamicSectionBox
        {
            get => _showDynamicSectionBox;
            // The event is published after SetProperty on every set, even when the value did not
            // change.
            set
            {
                SetProperty(ref _showDynamicSectionBox, value);
                _eventAggregator.GetEvent<DynamicSectionBoxActivatedEvent>()
                                .Publish(new DynamicSectionBoxActivatedArgs(value));
            }
        }

        private bool _showHost = true;
        /// <summary>
        /// ShowElementsEvent carries no payload, so the new value is only available from this
        /// property.
        /// </summary>
        public bool ShowHost
        {
            get => _showHost;
            set
            {
                SetProperty(ref _showHost, value);
                _eventAggregator.GetEvent<ShowElementsEvent>().Publish();
            }
        }

        private bool _showCuttingElement = true;
        public bool ShowCuttingElement
        {
            get => _showCuttingElement;
            set
            {
                SetProperty(ref _showCuttingElement, value);
                _eventAggregator.GetEvent<ShowElementsEvent>().Publish();
            }
        }

        private bool _showRejectedClashes = true;
        /// <summary>
        /// This flag publishes the same ShowElementsEvent as ShowHost and ShowCuttingElement, so
        /// the event alone does not tell a listener which of the three flags changed.
        /// </summary>
        public bool ShowRejectedClashes
        {
            get => _showRejectedClashes;
            set
            {
                SetProperty(ref _showRejectedClashes, value);
                _eventAggregator.GetEvent<ShowElementsEvent>().Publish();

            }
        }

        private OrderByComponent _orderTreeBy;
        public OrderByComponent OrderTreeBy
        {
            get => _orderTreeBy;
            set => SetProperty(ref _orderTreeBy, value);
        }

        #endregion Public fields and Properties

        #region Private fields

        private bool _loaded;

        #endregion Private fields

        #region Construction

        /// <summary>
        /// Constructs the view model and initializes it from the given settings
        /// </summary>
        public PairDisplaySettingsViewModel(
            IEventAggregator eventAggregator,
            CutOpeningBimTreeSettings settings)
        {
            // The aggregator is stored first because the property setters below use it. Because
            // these assignments go through the setters, construction already publishes one
            // DynamicSectionBoxActivatedEvent and three ShowElementsEvent messages.
            _eventAggregator = eventAggregator;
            ShowDynamicSectionBox = settings.BimTreeConfiguration.ShowDynamicSectionBox;
            ShowHost = settings.PairsDisplaySettings.ShowHost;
            ShowCuttingElement = settings.PairsDisplaySettings.ShowCuttingElement;
            ShowRejectedClashes = settings.PairsDisplaySettings.ShowRejectedClashes;
            // OrderTreeBy has no event, so this assignment publishes nothing through the
            // aggregator.
            OrderTreeBy = settings.PairsDisplaySettings.OrderTreeBy;
        }

        #endregion Construction

        #region Public methods

        /// <inheritdoc />
        public override void ViewLoaded()
        {
            _loaded = true;
        }

        #endregion Public methods
    }
}
