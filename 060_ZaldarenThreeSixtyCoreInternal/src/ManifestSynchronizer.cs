/*
 * Synchronizes a manifest in two steps: it fetches the manifest from the JSON client and saves the
 * raw JSON, then loads the stored copy and hands it to a sub-synchronizer built for it. Because
 * the load comes from storage rather than the response, the sub-synchronizer still runs on the
 * last saved manifest when the fetch returns no value.
 */
using Zaldaren.ThreeSixty.Api;
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal class ManifestSynchronizer<TPersisted, TJsonClient> : Synchronizer
    {
        protected readonly Func<TPersisted, ISynchronizer> subSynchronizerFunc;
        protected readonly ITypePersistence<TPersisted> manifestPersistence;
        protected readonly IJsonClient<TJsonClient> manifestClient;

        public ManifestSynchronizer(Func<TPersisted, ISynchronizer> subSynchronizerFunc, ITypePersistence<TPersisted> manifestPersistence, IJsonClient<TJsonClient> manifestClient)
        {
            this.subSynchronizerFunc = subSynchronizerFunc ?? throw new ArgumentNullException(nameof(subSynchronizerFunc));
            this.manifestPersistence = manifestPersistence ?? throw new ArgumentNullException(nameof(manifestPersistence));
            this.manifestClient = manifestClient ?? throw new ArgumentNullException(nameof(manifestClient));
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            return this.SynchronizeManifestAsync();
        }

        /// <summary>
        /// Virtual so derived synchronizers can change how the manifest is fetched or stored.
        /// </summary>
        protected virtual async Task UpdateManifestAsync()
        {
            var jsonResponse = await this.manifestClient.GetAsync().ConfigureAwait(false);
            // A response with no parsed value leaves the saved manifest untouched, so an empty
            // reply never overwrites stored data.
            if (jsonResponse.Value is null) { return; }
            await this.manifestPersistence.SaveAsync(jsonResponse.RawJson).ConfigureAwait(false);
        }

        private async Task SynchronizeManifestAsync()
        {
            await this.UpdateManifestAsync().ConfigureAwait(false);

            var loadedManifest = await this.manifestPersistence.LoadAsync().ConfigureAwait(false);
            await this.subSynchronizerFunc(loadedManifest).SynchronizeAsync().ConfigureAwait(false);
        }
    }
}
