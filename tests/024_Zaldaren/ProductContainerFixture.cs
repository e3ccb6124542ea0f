using System;
using System.IO;
using Autofac;
using Microsoft.Win32;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.Tests.Foundation
{
    /// <summary>
    /// Builds the one product container a process may have (ProductContainerFactory sets the
    /// global container once) for every test in the collection. Before it is built, the local
    /// feature-flag store gets "Staging" switched on, as a user would through the registry.
    /// </summary>
    public sealed class ProductContainerFixture : IDisposable
    {
        public const string LocalFlagName = "Staging";

        public ProductContainerFixture()
        {
            AssemblyEx.SetEntryAssembly(typeof(ProductContainerFixture).Assembly);
            using (var flags = Registry.CurrentUser.CreateSubKey(@"Software\Zaldaren\Common\STABLE\Settings\FeatureFlags"))
            {
                flags.SetValue(LocalFlagName, bool.TrueString);
            }

            LogsDirectory = Path.Combine(Path.GetTempPath(), "zaldaren-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(LogsDirectory);
            Container = new TestContainerFactory(new FixedLogsDirectory(LogsDirectory)).Create();
        }

        public ILifetimeScope Container { get; }

        public string LogsDirectory { get; }

        public void Dispose()
        {
            Container.Dispose();
            using (var flags = Registry.CurrentUser.OpenSubKey(@"Software\Zaldaren\Common\STABLE\Settings\FeatureFlags", true))
            {
                flags?.DeleteValue(LocalFlagName, false);
            }
        }

        private sealed class TestContainerFactory : ProductContainerFactory
        {
            public TestContainerFactory(ILogsDirectory logsDirectory)
                : base(Product.Storyline, logsDirectory)
            {
            }
        }

        private sealed class FixedLogsDirectory : ILogsDirectory
        {
            public FixedLogsDirectory(string path)
            {
                Path = path;
            }

            public string Path { get; }

            public string MachinePath => Path;

            public string UserPath => Path;

            public string PresenterPath => Path;

            public string WindowsEventLogsPath => Path;
        }
    }

    [CollectionDefinition(Name)]
    public sealed class ProductContainerCollection : ICollectionFixture<ProductContainerFixture>
    {
        public const string Name = "Product container";
    }
}
