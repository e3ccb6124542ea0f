using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Xunit;
using Zaldaren.Caching;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ContentLibrary.ViewModel.Internal.Characters;
using Zaldaren.Doubles.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using PhotographicCharacterConfiguration = Zaldaren.ThreeSixty.Remoting.Model.PhotographicCharacterConfiguration;

namespace Zaldaren.Tests.ContentLibrary
{
    /// <summary>
    /// The content library's "recently used" history, kept as XML in a workspace setting, and the
    /// thumbnail cache on disk, which answers an unreadable entry as a miss and drops it.
    /// </summary>
    public sealed class UsageHistoryTests
    {
        [Fact]
        public void UsedCharactersAreSavedToTheWorkspaceAndLoadedByTheNextBrowser()
        {
            var workspace = new Workspace();
            var harbor = new PhotographicCharacterConfiguration("harbor", "pose-2");

            var persistence = CreatePersistence(workspace);
            persistence.Use(harbor);
            Assert.True(workspace.Saved.Wait(TimeSpan.FromSeconds(30)));
            workspace.Saved.Reset();
            persistence.Use(harbor);
            Assert.True(workspace.Saved.Wait(TimeSpan.FromSeconds(30)));

            var usage = Assert.Single(CreatePersistence(workspace));
            Assert.Equal(2, usage.Count);
            Assert.True(usage.Equals((ICharacterConfiguration)harbor));
            Assert.False(usage.Equals((ICharacterConfiguration)new PhotographicCharacterConfiguration("harbor", "pose-3")));
            Assert.Contains("CharacterUsage", workspace.Settings.Keys);
        }

        [Fact]
        public void AnUnreadableHistoryIsClearedAndStartsEmpty()
        {
            var workspace = new Workspace();
            workspace.SetFileSetting("CharacterUsage", "<not a usage list");

            Assert.Empty(CreatePersistence(workspace));
            Assert.Equal(string.Empty, workspace.Settings["CharacterUsage"]);
        }

        [Fact]
        public void TheImageCacheStoresAnImageAndAnswersAnUnreadableOneAsAMiss()
        {
            var cacheManager = new CacheManager();
            using (var cache = new PersistentImageCache(cacheManager))
            {
                cache.Add("thumb", new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, cache.Get<byte[]>("thumb"));

                cacheManager.FailWith = new InvalidOperationException("wrapped", new IOException("torn file"));
                Assert.Null(cache.Get<byte[]>("thumb"));
                cacheManager.FailWith = null;
                Assert.Null(cache.Get<byte[]>("thumb"));

                cacheManager.FailWith = new InvalidOperationException("not a read error");
                Assert.Throws<InvalidOperationException>(() => cache.Get<byte[]>("other"));
            }
        }

        private static UsagePersistence<ICharacterConfiguration, CharacterConfigurationUsage, CharacterConfigurationUsages> CreatePersistence(IWorkspace workspace)
        {
            return new UsagePersistence<ICharacterConfiguration, CharacterConfigurationUsage, CharacterConfigurationUsages>(
                new CharacterUsageStreamFactory(workspace),
                new XmlSerializerWrapper<List<CharacterConfigurationUsage>>(new XmlSerializer(typeof(CharacterConfigurationUsages))),
                configuration => new CharacterConfigurationUsage(configuration),
                (configuration, usage) => usage.Update(configuration));
        }

        private sealed class Workspace : IWorkspace
        {
            public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

            public ManualResetEventSlim Saved { get; } = new ManualResetEventSlim();

            public string GetFileSetting(string name, string defaultValue)
            {
                lock (Settings)
                {
                    return Settings.TryGetValue(name, out var value) ? value : defaultValue;
                }
            }

            public void SetFileSetting(string name, string value)
            {
                lock (Settings)
                {
                    Settings[name] = value;
                }

                Saved.Set();
            }
        }

        private sealed class CacheManager : ICacheManager
        {
            private readonly Dictionary<string, object> items = new Dictionary<string, object>();

            public Exception FailWith { get; set; }

            public void Add<T>(string key, T value) => items[key] = value;

            public void Flush() => items.Clear();

            public T GetData<T>(string key)
            {
                if (FailWith != null) throw FailWith;
                return items.TryGetValue(key, out var value) ? (T)value : default;
            }

            public void Remove(string key, bool disposeItemImmediately = false) => items.Remove(key);

            public void Dispose()
            {
            }
        }
    }
}
