using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Loads the translation language map of the user's subscription region once and hands the same
    /// map to every caller; a change of region drops it, and a map that could not be loaded (no
    /// download, no cached copy) is tried again on the next call, which then gets null.
    /// </summary>
    internal sealed class TranslationLanguageMapFactory : ITranslationLanguageMapFactory, IDisposable
    {
        private readonly Func<TranslationLanguageMap> createMap;
        private readonly IDisposable regionSubscription;
        private readonly object gate = new object();
        private SubscriptionRegion region = SubscriptionRegion.Global;
        private Task<TranslationLanguageMap?>? mapTask;

        public TranslationLanguageMapFactory(Func<TranslationLanguageMap> createMap, IObservable<SubscriptionRegion> subscriptionRegion)
        {
            this.createMap = createMap;
            regionSubscription = subscriptionRegion.Subscribe(newRegion =>
            {
                lock (gate)
                {
                    region = newRegion;
                    mapTask = null;
                }
            });
        }

        public async Task<ITranslationLanguageMap> GetTranslationLanguageMapAsync()
        {
            Task<TranslationLanguageMap?> task;
            lock (gate)
            {
                task = mapTask ??= LoadAsync(region);
            }

            var map = await task.ConfigureAwait(false);
            if (map is null)
            {
                lock (gate)
                {
                    if (mapTask == task)
                    {
                        mapTask = null;
                    }
                }
            }

            return map!;
        }

        public void Dispose() => regionSubscription.Dispose();

        private async Task<TranslationLanguageMap?> LoadAsync(SubscriptionRegion forRegion)
        {
            var map = createMap();
            return await map.PopulateAsync(forRegion).ConfigureAwait(false) ? map : null;
        }
    }
}
