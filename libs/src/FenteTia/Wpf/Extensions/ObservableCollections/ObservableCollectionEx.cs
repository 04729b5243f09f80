using System.Collections.ObjectModel;

namespace FenteTia.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection (the list behind a bound items control), filled by collection initializers.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items)
            : base(items)
        {
        }
    }
}
