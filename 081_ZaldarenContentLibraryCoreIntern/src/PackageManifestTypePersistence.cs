using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    /// <summary>
    /// A stored template or character manifest seen as the package manifest its data provider
    /// reads: the same stored object, typed by what it holds.
    /// </summary>
    internal sealed class PackageManifestTypePersistence<TManifest, TMeta> : ITypePersistence<IPackageManifest<TMeta>>
        where TManifest : class, IPackageManifest<TMeta>
        where TMeta : IPackageMeta
    {
        private readonly ITypePersistence<TManifest> persistence;

        public PackageManifestTypePersistence(ITypePersistence<TManifest> persistence)
        {
            this.persistence = persistence;
        }

        public event EventHandler Saved
        {
            add => persistence.Saved += value;
            remove => persistence.Saved -= value;
        }

        public bool Exists => persistence.Exists;

        public IPackageManifest<TMeta> Load() => persistence.Load();

        public async Task<IPackageManifest<TMeta>> LoadAsync() => await persistence.LoadAsync().ConfigureAwait(false);

        public async Task<IPackageManifest<TMeta>> TryLoadAsync() => await persistence.TryLoadAsync().ConfigureAwait(false);

        public Task SaveAsync(string serialized) => persistence.SaveAsync(serialized);

        public Task PersistAsync(IPackageManifest<TMeta> value) => persistence.PersistAsync((TManifest)value);
    }
}
