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
            CopyProgramData();
            using (var flags = Registry.CurrentUser.CreateSubKey(@"Software\Zaldaren\Common\STABLE\Settings\FeatureFlags"))
            {
                flags.SetValue(LocalFlagName, bool.TrueString);
            }

            LogsDirectory = Path.Combine(Path.GetTempPath(), "zaldaren-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(LogsDirectory);
            Container = new TestContainerFactory(new FixedLogsDirectory(LogsDirectory)).Create();
            // The story rules that the program's host sets at start (Host.Load): a story's players
            // factory and quiz manager read them.
            Zaldaren.Design.ProjectFile.ProjectRules = new ElbeLia.StorylineProjectRules();
        }

        /// <summary>
        /// xunit runs a shadow copy of the tests: the program's data that stands beside them (the
        /// built-in players, the player frame, the publish templates) is copied beside the copy, where
        /// the program looks.
        /// </summary>
        private static void CopyProgramData()
        {
            var assembly = typeof(ProductContainerFixture).Assembly;
            var built = Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
            var running = Path.GetDirectoryName(assembly.Location);
            foreach (var folder in new[] { "Players", "Frames", "content", "player", "Zaldaren" })
            {
                var source = Path.Combine(built, folder);
                var target = Path.Combine(running, folder);
                if (Directory.Exists(source) && !Directory.Exists(target))
                {
                    foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        var copy = Path.Combine(target, file.Substring(source.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy);
                    }
                }
            }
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

            protected override void RegisterComponents(ContainerBuilder containerBuilder)
            {
                base.RegisterComponents(containerBuilder);
                containerBuilder.RegisterInstance(OidcData).As<IOidcData>();
            }
        }

        /// <summary>
        /// The sign-in data that a first instance's pipe server hands the arguments of a second
        /// instance to.
        /// </summary>
        public static RecordingOidcData OidcData { get; } = new RecordingOidcData();

        public sealed class RecordingOidcData : IOidcData
        {
            private readonly System.Threading.Tasks.TaskCompletionSource<string[]> received = new System.Threading.Tasks.TaskCompletionSource<string[]>();

            public System.Threading.Tasks.Task<string[]> Received => received.Task;

            public System.Threading.Tasks.Task CallbackDataAsync(string[] args)
            {
                received.TrySetResult(args);
                return System.Threading.Tasks.Task.CompletedTask;
            }

            public System.Threading.Tasks.Task<string> ServerCallbackTaskAsync() => throw new NotSupportedException();

            public System.Threading.Tasks.Task ResetTaskAsync() => throw new NotSupportedException();

            public System.Threading.Tasks.Task CancelTaskAsync() => throw new NotSupportedException();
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
