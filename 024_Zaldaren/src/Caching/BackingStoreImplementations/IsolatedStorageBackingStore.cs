using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.Caching.BackingStoreImplementations
{
    /// <summary>
    /// Keeps cache items between sessions in a storage area of the user's isolated storage folder
    /// (one file per item, written with binary serialization, optionally encrypted). An item whose
    /// value can't be serialized stays in memory only. Deleting the area (Flush, Reset) empties it.
    /// </summary>
    public class IsolatedStorageBackingStore : IBackingStore
    {
        private const string ItemExtension = ".item";

        private readonly string storageAreaName;
        private readonly IStorageEncryptionProvider encryptionProvider;

        public IsolatedStorageBackingStore(string storageAreaName)
            : this(storageAreaName, null)
        {
        }

        public IsolatedStorageBackingStore(string storageAreaName, IStorageEncryptionProvider encryptionProvider)
        {
            if (string.IsNullOrEmpty(storageAreaName))
                throw new ArgumentException("A storage area name is needed.", nameof(storageAreaName));

            this.storageAreaName = storageAreaName;
            this.encryptionProvider = encryptionProvider;
            StorageFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "IsolatedStorage", "Zaldaren", storageAreaName);
            Directory.CreateDirectory(StorageFolder);
        }

        /// <summary>The folder of the storage area.</summary>
        protected string StorageFolder { get; }

        /// <summary>When the storage area was made (in UTC).</summary>
        public DateTime CreationTime => Directory.GetCreationTimeUtc(StorageFolder);

        public int Count => Directory.Exists(StorageFolder) ? Directory.GetFiles(StorageFolder, "*" + ItemExtension).Length : 0;

        public CacheItem<T> Add<T>(CacheItem<T> newCacheItem)
        {
            var path = GetItemPath(newCacheItem.Key);
            try
            {
                byte[] bytes;
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, new StoredItem(newCacheItem.Key, newCacheItem.Value,
                        newCacheItem.ScavengingPriority, newCacheItem.LastAccessedTime));
                    bytes = stream.ToArray();
                }

                encryptionProvider?.EncryptInPlace(bytes);
                Directory.CreateDirectory(StorageFolder);
                File.WriteAllBytes(path, bytes);
            }
            catch (SerializationException)
            {
                // The value can't be kept between sessions; it stays in the cache's memory only.
                DeleteFile(path);
            }

            return newCacheItem;
        }

        public void Remove(string key) => DeleteFile(GetItemPath(key));

        public void UpdateLastAccessedTime(string key)
        {
            var path = GetItemPath(key);
            if (File.Exists(path))
                File.SetLastWriteTimeUtc(path, DateTime.UtcNow);
        }

        public void Flush()
        {
            if (!Directory.Exists(StorageFolder))
                return;

            foreach (var file in Directory.GetFiles(StorageFolder, "*" + ItemExtension))
            {
                DeleteFile(file);
            }
        }

        /// <summary>Deletes the storage area and starts a new, empty one.</summary>
        public void Reset()
        {
            if (Directory.Exists(StorageFolder))
                Directory.Delete(StorageFolder, true);
            Directory.CreateDirectory(StorageFolder);
        }

        public Hashtable Load() => LoadDataFromStore();

        /// <summary>
        /// The stored items by key (as CacheItem&lt;object&gt;); an unreadable item file throws.
        /// </summary>
        protected virtual Hashtable LoadDataFromStore()
        {
            var table = new Hashtable();
            if (!Directory.Exists(StorageFolder))
                return table;

            foreach (var file in Directory.GetFiles(StorageFolder, "*" + ItemExtension))
            {
                var bytes = File.ReadAllBytes(file);
                encryptionProvider?.DecryptInPlace(bytes);
                using var stream = new MemoryStream(bytes);
                var stored = (StoredItem)new BinaryFormatter().Deserialize(stream);
                table[stored.Key] = new CacheItem<object>(stored.Key, stored.Value, stored.Priority, null, new NeverExpired());
            }

            return table;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private string GetItemPath(string key)
        {
            using var md5 = MD5.Create();
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(storageAreaName + "/" + key));
            return Path.Combine(StorageFolder, BitConverter.ToString(hash).Replace("-", string.Empty) + ItemExtension);
        }

        private static void DeleteFile(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        [Serializable]
        private sealed class StoredItem
        {
            public StoredItem(string key, object value, CacheItemPriority priority, DateTime lastAccessedTime)
            {
                Key = key;
                Value = value;
                Priority = priority;
                LastAccessedTime = lastAccessedTime;
            }

            public string Key { get; }

            public object Value { get; }

            public CacheItemPriority Priority { get; }

            public DateTime LastAccessedTime { get; }
        }
    }
}
