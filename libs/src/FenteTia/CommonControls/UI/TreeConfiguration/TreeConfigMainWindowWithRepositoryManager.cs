using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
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
    /// configuration. The window lists the repository's configurations; one chosen, added or left after a delete is
    /// shown through a view model made on it.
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
            _form.SetRepository(repositoryManager, () => repositoryManager.Add(), () => repositoryManager.Delete(repositoryManager.Current));
            eventAggregator.GetEvent<RepositoryChangedEvent<TConfig>>().Subscribe(item => _form.BindCurrentConfig(_constructViewModel(_eventAggregator, _docH, item)));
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
