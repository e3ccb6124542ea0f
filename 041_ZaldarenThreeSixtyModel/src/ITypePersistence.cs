using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// One persisted object of type <typeparamref name="T"/>, saved from its serialized form and
    /// read back as the object.
    /// </summary>
    public interface ITypePersistence<T>
    {
        /// <summary>
        /// Raised after every save.
        /// </summary>
        event EventHandler Saved;

        bool Exists { get; }

        T Load();

        Task<T> LoadAsync();

        /// <summary>
        /// Loads the object, or gives the default when there is none or it does not read back.
        /// </summary>
        Task<T> TryLoadAsync();

        Task SaveAsync(string serialized);

        /// <summary>
        /// Saves the object; a null value deletes what is stored.
        /// </summary>
        Task PersistAsync(T value);
    }
}
