/*
 * Stores sign-in values as UTF-8 text without a byte order mark, one persistence item per name,
 * through the injected persistence and path factory. Every method turns a name into a one-segment
 * path, wraps it in a PersistenceItem and hands it to the persistence layer. Clear walks the fixed
 * key list from SignInPersistenceKeys and deletes only the items that exist.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SignInPersistence : ISignInPersistence
    {
        private static readonly Encoding Encoding = new UTF8Encoding(false);
        private readonly IPersistence persistence;
        private readonly IPersistencePathFactory persistencePathFactory;

        public SignInPersistence(IPersistence persistence, IPersistencePathFactory persistencePathFactory)
        {
            this.persistence = persistence;
            this.persistencePathFactory = persistencePathFactory;
        }

        public async Task<string> LoadAsync(string name)
        {
            try
            {
                // The path factory receives a one-element array, so each name maps to a single
                // path segment. Disposing the reader also disposes the stream returned by
                // OpenStream.
                using (var streamReader = new StreamReader(persistence.OpenStream(new PersistenceItem(persistencePathFactory.Create(new[]
                {
                    name
                }))), Encoding))
                {
                    return await streamReader.ReadToEndAsync().ConfigureAwait(false);
                }
            }
            catch (IOException e)
            {
                // Read failures are rethrown with the item name added and the original exception
                // kept as the inner exception; errors of other types pass through unwrapped.
                throw new IOException($"Error loading {name}", e);
            }
        }

        public async Task SaveAsync(string name, string value)
        {
            // SaveAsync does not wrap IOException the way LoadAsync does. Disposing the writer at
            // the end of the block flushes the text and closes the created stream.
            using (var streamWriter = new StreamWriter(persistence.CreateStream(new PersistenceItem(persistencePathFactory.Create(new[]
             {
                 name
             }))), Encoding))
            {                
                await streamWriter.WriteAsync(value).ConfigureAwait(false);
            }
        }

        public bool Exists(string name)
        {
            return persistence.Exists(new PersistenceItem(persistencePathFactory.Create(new [] {name})));
        }

        public void Delete(string name)
        {
            persistence.Delete(new PersistenceItem(persistencePathFactory.Create(new [] {name})));
        }

        public void Clear()
        {
            // Only the keys in SignInPersistenceKeys.All are removed. Checking Exists first means
            // keys that were never saved are skipped rather than deleted.
            foreach (string key in SignInPersistenceKeys.All)
            {
                if (Exists(key))
                    Delete(key);
            }
        }
    }
}
