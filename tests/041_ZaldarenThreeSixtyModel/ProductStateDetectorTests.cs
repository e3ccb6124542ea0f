using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autofac;
using Castle.DynamicProxy;
using Microsoft.Win32;
using Serilog.Core;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Desktop.InstalledPackages.Properties;
using Zaldaren.Model;
using Zaldaren.ProductInstallation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.Tests.ThreeSixtyModel
{
    /// <summary>
    /// Products are registered the way Windows Installer does it: the upgrade code's key (GUIDs
    /// packed) names the product code, whose Uninstall key carries the installed version.
    /// </summary>
    public sealed class ProductStateDetectorTests : IDisposable
    {
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string UpgradeCodesKey = @"Software\Classes\Installer\UpgradeCodes\";

        private static readonly Guid StableUpgradeCode = Guid.Parse(StorylineWixUpgradeCodes.Storyline360StablePackageUpgradeCode);

        private readonly string productCode = Guid.NewGuid().ToString("B").ToUpperInvariant();

        public void Dispose()
        {
            using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            localMachine.DeleteSubKeyTree(UninstallKey + productCode, false);
            localMachine.DeleteSubKeyTree(UpgradeCodesKey + Packed(StableUpgradeCode), false);
        }

        private void RegisterProduct(Guid upgradeCode, string displayVersion)
        {
            using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using (var products = localMachine.CreateSubKey(UpgradeCodesKey + Packed(upgradeCode)))
            {
                products.SetValue(Packed(Guid.Parse(productCode)), string.Empty);
            }

            using var uninstall = localMachine.CreateSubKey(UninstallKey + productCode);
            uninstall.SetValue("DisplayName", "Storyline 360");
            uninstall.SetValue("DisplayVersion", displayVersion);
        }

        // Windows Installer's packed GUID: the first three groups reversed, each later byte's digits swapped.
        private static string Packed(Guid guid)
        {
            var hex = guid.ToString("N").ToUpperInvariant();
            string Reverse(string part) => new string(part.Reverse().ToArray());
            return Reverse(hex.Substring(0, 8)) + Reverse(hex.Substring(8, 4)) + Reverse(hex.Substring(12, 4))
                   + string.Concat(Enumerable.Range(0, 8).Select(i => Reverse(hex.Substring(16 + 2 * i, 2))));
        }

        private static IProductStateDetector Detector(bool updatesDisabled = false)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new Zaldaren.ThreeSixty.Model.Module());
            builder.RegisterInstance(Nothing<IProductLibrary>());
            builder.RegisterInstance(Nothing<IProductUpdateSettings>());
            builder.RegisterInstance(Nothing<IBuildConfiguration>());
            builder.RegisterInstance(Nothing<ISignInState>());
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IEnterpriseOverrides>(new Returning(updatesDisabled)));
            return builder.Build().Resolve<IProductStateDetector>();
        }

        private static List<IProductMeta> Metas(params string[] versions) => versions
            .Select(version => (IProductMeta)new RpcProductMeta("storyline-" + version, "Storyline 360", null, DateTimeOffset.UtcNow,
                ProductChannel.Stable, ProductFamily.Storyline360, Version.Parse(version), StableUpgradeCode,
                new RpcPlatform(PlatformOs.Windows, PlatformType.Desktop), null, Architecture.X86))
            .ToList();

        [Fact]
        public void InstalledVersionDecidesBetweenUpToDateOutOfDateAndUninstalled()
        {
            var detector = Detector();
            Assert.Equal(ProductState.Uninstalled, detector.Detect(Metas("3.98.1"), ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));

            RegisterProduct(StableUpgradeCode, "3.98.1");

            Assert.Equal(new Version(3, 98, 1), detector.DetectVersion(ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));
            Assert.Equal(ProductState.UpToDate, detector.Detect(Metas("3.97.0", "3.98.1"), ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));
            Assert.Equal(ProductState.OutOfDate, detector.Detect(Metas("3.98.1", "3.99.0"), ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));
            // Another channel has its own upgrade code, which has nothing installed.
            Assert.Null(detector.DetectVersion(ProductFamily.Storyline360, ProductChannel.Beta, Architecture.X86));
        }

        [Fact]
        public void ANewerVersionIsNotOfferedWhileUpdatesAreDisabled()
        {
            RegisterProduct(StableUpgradeCode, "3.98.1");

            Assert.Equal(ProductState.UpToDate, Detector(updatesDisabled: true).Detect(Metas("3.99.0"), ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));
        }

        [Fact]
        public void AProductWhoseUninstallKeyIsGoneIsNotInstalled()
        {
            RegisterProduct(StableUpgradeCode, "3.98.1");
            using (var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                localMachine.DeleteSubKeyTree(UninstallKey + productCode);
            }

            Assert.Null(Detector().DetectVersion(ProductFamily.Storyline360, ProductChannel.Stable, Architecture.X86));
        }

        /// <remarks>The desktop service offers the add-ins, whose families have no upgrade code.</remarks>
        [Fact]
        public void AFamilyWithoutUpgradeCodeIsUninstalledAndOnlyAValueOutsideTheEnumThrows()
        {
            var detector = Detector();

            Assert.Equal(Guid.Empty, UpgradeCodeLookup.Lookup(ProductFamily.DesktopAddIn, ProductChannel.Stable));
            Assert.Equal(ProductState.Uninstalled, detector.Detect(Metas("1.2.0"), ProductFamily.DesktopAddIn, ProductChannel.Stable, Architecture.X86));
            Assert.Throws<ArgumentOutOfRangeException>(() => UpgradeCodeLookup.Lookup((ProductFamily)999, ProductChannel.Stable));
        }

        /// <remarks>The perpetual channel has no 64-bit package, so it has no upgrade code there.</remarks>
        [Fact]
        public void AChannelWithoutA64BitPackageHasNoUpgradeCode()
        {
            Assert.Equal(Guid.Empty, UpgradeCodeLookup.Lookup(ProductFamily.Storyline360, ProductChannel.Perpetual, Architecture.X64));
        }

        private static T Nothing<T>() where T : class => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Returning(null));

        /// <summary>Answers every call with the given value, or the default of the member's type.</summary>
        private sealed class Returning : IInterceptor
        {
            private readonly object value;

            public Returning(object value) => this.value = value;

            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = value != null && type.IsInstanceOfType(value) ? value
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
