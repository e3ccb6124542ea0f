using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Keeps one object in a persistence item: serialized, encrypted by the cryptor, written to a
    /// temporary stream and finalized. A load that does not read back as a valid
    /// <typeparamref name="TImplementer"/> throws <see cref="SerializationException"/>.
    /// </summary>
    internal abstract class TypePersistence<TInterface, TImplementer> : ITypePersistence<TInterface>, IDisposable
        where TImplementer : TInterface
    {
        private readonly IPersistence persistence;
        private readonly IPersistenceItem item;
        private readonly ISerializer serializer;
        private readonly ICryptor cryptor;
        private readonly IErrorReporter errorReporter;
        private readonly object fileLock = new object();

        protected TypePersistence(IPersistence persistence, IPersistenceItem item, ISerializer serializer, ICryptor cryptor, IErrorReporter errorReporter)
        {
            this.persistence = persistence;
            this.item = item;
            this.serializer = serializer;
            this.cryptor = cryptor;
            this.errorReporter = errorReporter;
        }

        public event EventHandler Saved;

        public bool Exists => persistence.Exists(item);

        public TInterface Load()
        {
            string json;
            lock (fileLock)
            {
                using var stream = persistence.OpenStream(item);
                using var memory = new MemoryStream();
                stream.CopyTo(memory);
                var bytes = cryptor == null ? memory.ToArray() : cryptor.Decrypt(memory.ToArray());
                json = Encoding.UTF8.GetString(bytes);
            }

            TInterface deserialized = serializer.Deserialize<TImplementer>(json);
            if (!ValidateCore(deserialized))
            {
                throw new SerializationException($"The stored {typeof(TImplementer).Name} is not valid.");
            }

            return deserialized;
        }

        public Task<TInterface> LoadAsync() => Task.Run(Load);

        public async Task<TInterface> TryLoadAsync()
        {
            if (!Exists)
            {
                return default;
            }

            try
            {
                return await LoadAsync().ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is SerializationException || exception is ArgumentException || exception is InvalidCastException || exception is IOException)
            {
                await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
                return default;
            }
        }

        public Task SaveAsync(string serialized) => Task.Run(() => Save(serialized));

        public Task PersistAsync(TInterface value)
        {
            if (value == null)
            {
                return Task.Run(() =>
                {
                    lock (fileLock)
                    {
                        persistence.Delete(item);
                    }
                });
            }

            return SaveAsync(serializer.Serialize(value));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Whether a deserialized object may be handed out; the base accepts any non-null object.
        /// </summary>
        protected virtual bool ValidateCore(TInterface deserializedObject) => deserializedObject != null;

        private void Save(string serialized)
        {
            var bytes = Encoding.UTF8.GetBytes(serialized);
            if (cryptor != null)
            {
                bytes = cryptor.Encrypt(bytes);
            }

            lock (fileLock)
            {
                using (var stream = persistence.CreateTemporaryStream(item))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                persistence.Finalize(item, new PersistenceItemMetaData(bytes.Length, "application/json"));
            }

            Saved?.Invoke(this, EventArgs.Empty);
        }
    }
}
