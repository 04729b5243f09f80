using FenteTia.CommonControls.UI.TreeConfiguration.Classes;

namespace FenteTia.CommonControls.UI.TreeConfiguration
{
    /// <summary>Gives the view model of the configuration a tree window shows.</summary>
    public interface ITreeConfigManager<TVM> where TVM : TreeWindowVM
    {
        TVM GetCurentConfigVM();
    }

    /// <summary>
    /// Makes the configuration tree window of one kind (named by a GUID); only one window of a kind is open at a
    /// time: while one is open, a second shower of that kind reports <see cref="WasAlreadyOpened"/> and makes none.
    /// </summary>
    public class TMainWindow2Shower<TVM> where TVM : TreeWindowVM
    {
        private static readonly HashSet<string> OpenWindows = new HashSet<string>();

        public TMainWindow2Shower(string windowGuid)
        {
            lock (OpenWindows)
            {
                WasAlreadyOpened = !OpenWindows.Add(windowGuid);
            }

            if (!WasAlreadyOpened)
            {
                Form = new TMainWindow2();
                Form.Closed += (s, e) =>
                {
                    lock (OpenWindows)
                    {
                        OpenWindows.Remove(windowGuid);
                    }
                };
            }
        }

        public bool WasAlreadyOpened { get; }

        public TMainWindow2 Form { get; }

        public ITreeConfigManager<TVM> ConfigManager { get; set; }
    }
}
