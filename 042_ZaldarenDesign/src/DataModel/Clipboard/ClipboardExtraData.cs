/*
 * Carries extra data objects that copied items refer to, each paired with the guid a provider
 * reported for it. GetExtraData gathers the objects from every provider. Restore passes the whole
 * dictionary and an asset-update callback to the target project, unless the target is the source
 * project. Update hands each pair back to a provider. The objects are disposed only by an instance
 * that came from deserialization, because OnDeserialization is the only place that sets the
 * dispose flag.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Windows.Forms;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public class ClipboardExtraData : IDisposable, IDeserializationCallback
    {
        /// <summary>
        /// Keyed by the object itself, so an object reported under several guids is stored once,
        /// with the first guid seen.
        /// </summary>
        private Dictionary<object, Guid> ExtraData { get; } = new Dictionary<object, Guid>();

        /// <summary>
        /// Not serialized, so it starts false on a deserialized instance until OnDeserialization
        /// sets it; the instance built from live providers never disposes them.
        /// </summary>
        [NonSerialized]
        private bool disposeExtraData;

        private readonly Guid projectGuid;

        public ClipboardExtraData(Guid projectGuid)
        {
            this.projectGuid = projectGuid;
            disposeExtraData = false;
        }

        /// <summary>
        /// Disposes of the instance.
        /// </summary>
        public void Dispose()
        {
            if (disposeExtraData)
            {
                ExtraData.Keys.OfType<IDisposable>().ForEach(ed => ed.Dispose());
                ExtraData.Clear();
            }
        }

        public void GetExtraData(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
        {
            if (projectDataProviders == null)
            {
                throw new ArgumentNullException(nameof(projectDataProviders));
            }
            foreach (IClipboardProjectDataProvider projectDataProvider in projectDataProviders)
            {
                // As in asset gathering, a provider's own project overrides the one passed in, and
                // it is also the project given to GetExtraDataGuids.
                project = projectDataProvider.Project ?? project;
                foreach (Guid guid in projectDataProvider.GetExtraDataGuids(project))
                {
                    object extraDataObject = projectDataProvider.GetExtraDataObject(guid);
                    if (extraDataObject != null && !ExtraData.ContainsKey(extraDataObject))
                    {
                        ExtraData.Add(extraDataObject, guid);
                    }
                }
            }
        }

        public void Restore(IProject project, Action<IClipboardProjectDataProvider> updateAssets)
        {
            // Pasting into the source project needs no restore, since the extra data is already
            // there.
            if (projectGuid.Equals(project.Guid))
            {
                return;
            }
            project.RestoreExtraData(ExtraData, updateAssets);
        }

        public void Update(IClipboardProjectDataProvider projectDataProvider)
        {
            // With no entries, the provider receives no calls.
            if (ExtraData != null && ExtraData.Count > 0)
            {
                foreach (KeyValuePair<object, Guid> keyValuePair in ExtraData)
                {
                    projectDataProvider.UpdateExtraData(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }
        
        public void OnDeserialization(object sender)
        {
            // Runs after binary deserialization completes, marking this copy as owner of the
            // deserialized objects.
            disposeExtraData = true;
        }
    }
}
