using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CommonControls.UI.TreeConfiguration.Classes;
using FenteTia.ElementExtentions;
using FenteTia.Global;
using Prism.Events;

namespace FenteTia.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Joins a configuration tree window to the repository manager of its configurations: the view model the window
    /// shows is the one bound to it or, opened as <see cref="FormState.New"/>, one made on the repository's current
    /// configuration.
    /// </summary>
    public class TreeConfigMainWindowWithRepositoryManager<TConfig, TVM> : ITreeConfigManager<TVM>
        where TConfig : class where TVM : TreeWindowVM
    {
        private readonly TMainWindow2 _form;
        private readonly DocumentContainer _docH;
        private readonly RepositoryManager<TConfig> _repositoryManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly Func<IEventAggregator, DocumentContainer, TConfig, TVM> _constructViewModel;
        private readonly FormState _formState;

        public TreeConfigMainWindowWithRepositoryManager(TMainWindow2 form, DocumentContainer docH, RepositoryManager<TConfig> repositoryManager,
            IEventAggregator eventAggregator, Func<IEventAggregator, DocumentContainer, TConfig, TVM> constructViewModel, FormState formState = FormState.New)
        {
            _form = form;
            _docH = docH;
            _repositoryManager = repositoryManager;
            _eventAggregator = eventAggregator;
            _constructViewModel = constructViewModel;
            _formState = formState;
        }

        public TVM GetCurentConfigVM()
        {
            if (_form.CurrentConfig is TVM bound)
            {
                return bound;
            }

            if (_formState == FormState.Edit || _repositoryManager.Current == null)
            {
                return null;
            }

            TVM vm = _constructViewModel(_eventAggregator, _docH, _repositoryManager.Current);
            _form.BindCurrentConfig(vm);
            return vm;
        }
    }
}
