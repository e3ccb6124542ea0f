/*
 * Keeps one store per path, so Create returns the same instance on each later call for that path.
 * The dictionary has no lock.
 */
using System.Collections.Generic;

namespace Zaldaren.Windows.Forms
{
    internal sealed class WorkspaceStoreFactory : IWorkspaceStoreFactory
    {
        readonly Dictionary<string, IWorkspaceStore> storeMap = new Dictionary<string, IWorkspaceStore>();

        public IWorkspaceStore Create(string filePath)
        {
            // Keys are compared ordinally, so differently spelled paths to one file get separate
            // stores.
            if (storeMap.TryGetValue(filePath, out var store)) return store;

            WorkspaceStore fileStore = WorkspaceStore.LoadFromFile(filePath);
            storeMap.Add(filePath, fileStore);

            return fileStore;
        }
    }
}
