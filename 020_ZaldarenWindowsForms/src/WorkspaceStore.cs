/*
 * Holds settings as key-value pairs in a Hashtable behind a lock and persists them as XML through
 * XmlSerializer. Serialization goes through Settings, which rebuilds a list from the hashtable
 * each time it is read. On load, the deserializer fills that same list, and OnDeserialization
 * moves its entries into the hashtable and empties it. SaveToFile serializes a snapshot copy under
 * a separate lock, so the live store can keep changing during the write. Dispose saves to the
 * bound file name.
 */
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Windows.Forms
{
    [Serializable]
    [XmlRoot("workspace")]
    public sealed class WorkspaceStore : IWorkspaceStore, IDisposable
    {
        /// <summary>
        /// A key of null makes the Hashtable indexer throw. A stored null value reads back the same
        /// as a missing key.
        /// </summary>
        private Hashtable _hashtable = new Hashtable();
        private readonly object _stateLock = new object();
        /// <summary>
        /// Serializes saves of this instance, so two saves never write its file at the same time.
        /// </summary>
        private readonly object _saveLock = new object();
        /// <summary>
        /// Scratch list: filled by the Settings getter before writing and by the deserializer while
        /// reading. It holds no live data otherwise.
        /// </summary>
        private List<WorkspaceSetting> settings = new List<WorkspaceSetting>();
        /// <summary>
        /// Stays empty for a store made with the parameterless constructor; Dispose then skips
        /// saving.
        /// </summary>
        private string filename = string.Empty;
        private bool disposed;

        public WorkspaceStore(string fileName)
        {
            filename = fileName;
        }

        public WorkspaceStore()
        {
        }

        [XmlIgnore]
        public object this[object key]
        {
            get
            {
                lock (_stateLock)
                {
                    return _hashtable[key];
                }
            }
            set
            {
                lock (_stateLock)
                {
                    _hashtable[key] = value;
                }
            }
        }

        /// <summary>
        /// The setter ignores defaultValue and stores under key alone.
        /// </summary>
        [XmlIgnore]
        public object this[object key, object defaultValue]
        {
            get { return this[key] ?? defaultValue; }
            set { this[key] = value; }
        }

        /// <summary>
        /// Gets the value based on a specific key.
        /// </summary>
        /// <returns>The stored value, or null.</returns>
        /// <param name="key">The key.</param>
        public object GetValue(object key)
        {
            return this[key];
        }

        /// <summary>
        /// Gets the value based on a specific key.
        /// </summary>
        /// <returns>The stored value, or defaultValue when none is stored.</returns>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        public object GetValue(object key, object defaultValue)
        {
            return GetValue(key) ?? defaultValue;
        }

        /// <summary>
        /// Returns the shared settings field, so the list is only valid until the next read. Keys
        /// pass through Convert.ToString, so a key of 5 comes back as "5" after a reload. An
        /// empty-string key makes the WorkspaceSetting constructor throw here, which also stops a
        /// save.
        /// </summary>
        [XmlArray("settings"), XmlArrayItem(typeof(WorkspaceSetting), ElementName = "setting")]
        public List<WorkspaceSetting> Settings
        {
            get
            {
                lock (_stateLock)
                {
                    settings.Clear();
                    var ienum = _hashtable.GetEnumerator();
                    while (ienum.MoveNext())
                    {
                        settings.Add(new WorkspaceSetting(
                            Convert.ToString(ienum.Key), ienum.Value));
                    }
                    return settings;
                }
            }
        }

        public bool Save()
        {
            return SaveToFile(filename);
        }

        /// <summary>
        /// The snapshot is taken before any file work, so the state lock is not held while writing.
        /// The result is whether the file exists afterwards; exceptions from creating the directory
        /// or writing propagate to the caller.
        /// </summary>
        public bool SaveToFile(string fileNameToSave)
        {
            lock (_saveLock)
            {
                var snapshot = CreateSnapshot();

                Loggers.Settings.LogInformation("Saving WorkspaceStore to fileNameToSave: {FileName}", fileNameToSave);
                // GetDirectoryName gives an empty string for a bare file name; no directory is
                // created then.
                var dir = Path.GetDirectoryName(fileNameToSave);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                XmlSerializerFactory factory = new XmlSerializerFactory();
                XmlSerializer serializer = factory.CreateSerializer(typeof(WorkspaceStore));

                FileHelper.MakeWriteable(fileNameToSave);

                using (XmlTextWriter writer = new XmlTextWriter(fileNameToSave, Encoding.UTF8))
                {
                    // Writes the XML on one line, without indentation.
                    writer.Formatting = Formatting.None;
                    serializer.Serialize(writer, snapshot);
                }

                return File.Exists(fileNameToSave);
            }
        }

        /// <summary>
        /// A null name throws, and a missing file gives an empty store bound to that path. A read
        /// that throws is logged, and a stream that cannot be deserialized gives null without a
        /// log; either way an empty store bound to the path is returned.
        /// </summary>
        public static WorkspaceStore LoadFromFile(string fileName)
        {
            if (fileName is null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (!File.Exists(fileName))
            {
                return new WorkspaceStore(fileName);
            }

            WorkspaceStore workspaceStore;
            try
            {
                using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    workspaceStore = LoadFromStream(stream);
                    if (workspaceStore != null)
                    {
                        workspaceStore.filename = fileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Settings.LogError(ex, "Loading WorkspaceStore failed for fileName: {FileName}", fileName);
                workspaceStore = null;
            }

            // An unreadable file is logged and replaced: the empty store stays bound to its path.
            if (workspaceStore == null)
            {
                workspaceStore = new WorkspaceStore(fileName);
            }
            return workspaceStore;
        }

        /// <summary>
        /// DTD processing is prohibited and there is no resolver, so no external entities are
        /// fetched. The result is null when the root element does not match or when Deserialize
        /// throws.
        /// </summary>
        private static WorkspaceStore LoadFromStream(Stream stream)
        {
            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            XmlSerializerFactory factory = new XmlSerializerFactory();
            XmlSerializer serializer = factory.CreateSerializer(typeof(WorkspaceStore));
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                if (serializer.CanDeserialize(reader))
                {
                    try
                    {
                        WorkspaceStore value = (WorkspaceStore)serializer.Deserialize(reader);
                        value.OnDeserialization();
                        return value;
                    }
                    catch
                    {
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the deserialized settings into the hashtable. When two settings share a name, the
        /// later one wins.
        /// </summary>
        private void OnDeserialization()
        {
            _hashtable.Clear();
            foreach (WorkspaceSetting wss in settings)
            {
                _hashtable[wss.Name] = wss.Value;
            }

            // No need to spend memory after the values have been transfered to the hashtable
            settings.Clear();
        }

        /// <summary>
        /// Copies every pair into a new store through the live Settings list, while holding the
        /// state lock. Monitor locks are reentrant, so the nested lock in the getter does not
        /// block. The copy keeps the file name, but that field is private and so is not serialized.
        /// </summary>
        private WorkspaceStore CreateSnapshot()
        {
            var snapshot = new WorkspaceStore();
            lock (_stateLock)
            {
                foreach (var setting in Settings)
                {
                    snapshot[setting.Name] = setting.Value;
                }

                snapshot.filename = filename;
                return snapshot;
            }
        }

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances while reading; the
        /// other constructor rejects a null or empty name.
        /// </summary>
        [Serializable]
        public sealed class WorkspaceSetting
        {
            private string _name;
            private object _value;

            public WorkspaceSetting()
            {
            }

            public WorkspaceSetting(string name, object value)
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException("name");
                }
                Name = name;
                Value = value;
            }

            [XmlElement("name")]
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            [XmlElement("value")]
            public object Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Dispose saves to the bound file; a store created without a file name is not saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Saves only on an explicit Dispose, never from the finalizer. disposed is set after the
        /// check, so any later call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && !string.IsNullOrEmpty(filename))
                {
                    Save();
                }
            }
            disposed = true;
        }

        ~WorkspaceStore()
        {
            Dispose(false);
        }
    }
}
