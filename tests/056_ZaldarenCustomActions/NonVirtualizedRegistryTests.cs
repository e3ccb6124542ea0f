using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Xunit;
using Zaldaren.CustomActions;

namespace Zaldaren.Tests.CustomActions
{
    /// <summary>
    /// The registry the installer's custom actions write through, built as they build it, on Mono's
    /// registry; each test works under a key of its own.
    /// </summary>
    public sealed class NonVirtualizedRegistryTests : IDisposable
    {
        private readonly string keyName = @"HKEY_LOCAL_MACHINE\Software\Zaldaren.Tests." + Guid.NewGuid().ToString("N");
        private readonly NonVirtualizedRegistry registry = new NonVirtualizedRegistry(new EnvironmentWrapper(), new RegistryBase());

        public void Dispose() => registry.DeleteKeyTree(keyName);

        [Fact]
        public void AValueIsWrittenUnderAKeyThatIsMadeForItReadBackAndTheKeyDeleted()
        {
            registry.SetValue(keyName, "CurrentUICulture", "es");

            Assert.Equal("es", registry.GetValue(keyName, "CurrentUICulture", null));
            Assert.Equal(new[] { "CurrentUICulture" }, registry.GetValueNames(keyName));

            registry.DeleteKeyTree(keyName);

            Assert.Equal("none", registry.GetValue(keyName, "CurrentUICulture", "none"));
            Assert.Empty(registry.GetValueNames(keyName));
        }

        [Fact]
        public void TheCurrentUserHiveAndKeysThatDoNotParseAreRefused()
        {
            Assert.Throws<ArgumentException>(() => registry.SetValue(@"HKEY_CURRENT_USER\Software\Zaldaren.Tests", "Value", "x"));
            Assert.Throws<ArgumentException>(() => registry.GetValue(@"hkey_current_user\Software\Zaldaren.Tests", "Value", null));
            Assert.Throws<ArgumentException>(() => registry.DeleteKeyTree(@"HKEY_CURRENT_USER\Software\Zaldaren.Tests"));
            Assert.Throws<ArgumentException>(() => registry.GetValue("HKEY_LOCAL_MACHINE", "Value", null));
            Assert.Throws<KeyNotFoundException>(() => registry.GetValue(@"HKEY_CLASSES_ROOT\Zaldaren.Tests", "Value", null));
        }

        [Fact]
        public void TheViewFollowsTheOperatingSystemNotTheProcess()
        {
            var views = new List<RegistryView>();
            new NonVirtualizedRegistry(new Environment32(), new RecordingRegistryBase(views)).GetValue(keyName, "Value", null);
            new NonVirtualizedRegistry(new EnvironmentWrapper(), new RecordingRegistryBase(views)).GetValue(keyName, "Value", null);

            Assert.Equal(2, views.Count);
            Assert.Equal(RegistryView.Registry32, views[0]);
            Assert.Equal(System.Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32, views[1]);
        }

        private sealed class Environment32 : IEnvironment
        {
            public bool Is64BitOperatingSystem => false;

            public string CurrentDirectory => System.Environment.CurrentDirectory;
        }

        private sealed class RecordingRegistryBase(List<RegistryView> views) : IRegistryBase
        {
            public IRegistryKey OpenBaseKey(RegistryHive registryHive, RegistryView registryView)
            {
                views.Add(registryView);
                return new RegistryBase().OpenBaseKey(registryHive, registryView);
            }
        }
    }
}
