namespace FenteTia.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Keeps one <typeparamref name="T"/> (settings, configurations) in a store.
    /// </summary>
    public interface IRepository<T>
    {
        /// <summary>The stored item.</summary>
        T Load();

        /// <summary>Stores <paramref name="item"/> in place of the stored one.</summary>
        void Save(T item);
    }
}
