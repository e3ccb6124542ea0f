/*
 * Models a product whose installed 32-bit edition is upgraded in place to its 64-bit edition, and
 * tracks State, InstalledVersion and FailedOperation, which are announced through the message
 * dispatcher. Install and uninstall requests run UpgradeAsync or UninstallAllArchitecturesAsync
 * through exclusive async operations. Each of these drives the installer step by step, reports
 * through a segmented progress that raises Progressed, and ends with a forced DetectState and a
 * ProductOperationCompleted message. DetectState uses the 64-bit edition when the detector finds
 * it, and otherwise falls back to the 32-bit metas held by the base class. While one of its own
 * operations runs, the isInstalling flag makes the installer's Completed handler skip
 * re-detection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class InPlaceUpgradingProduct : ProductBase, IInPlaceUpgradingProduct
    {
        public event EventHandler<EventArgs<int>> Progressed;

        /// <summary>
        /// 64-bit metas keyed by version. ToDictionary throws on two metas with the same version,
        /// so construction fails in that case.
        /// </summary>
        private readonly Dictionary<Version, IProductMeta> upgradeMetaDictionary;
        private readonly ExclusiveAsyncOperation<Version, Task> installOperation;
        private readonly ExclusiveAsyncOperation uninstallOperation;
        private readonly IProductInstaller productInstaller;
        private readonly SegmentedProgress progress;
        private readonly IMessageDispatcher messageDispatcher;
        private readonly IProductUpdateSettings productUpdateSettings;
        private readonly ILogger logger;
        private Zaldaren.ThreeSixty.Common.Deployment.ProductOperation failedOperation;
        /// <summary>
        /// Set for the whole run of UpgradeAsync or UninstallAllArchitecturesAsync so that
        /// ProductInstallerOnCompleted does not re-detect state midway; every early return clears
        /// it again.
        /// </summary>
        private bool isInstalling;

        /// <summary>
        /// The product stands for the installed 32-bit edition (metas32) and upgrades it in place to
        /// the 64-bit edition, whose metas are looked up by version.
        /// </summary>
        public InPlaceUpgradingProduct(
            List<IProductMeta> metas32,
            List<IProductMeta> metas64,
            IProductInstaller productInstaller,
            IProductStateDetector productStateDetector,
            IProductUpdateSettings productUpdateSettings,
            IMessageDispatcher messageDispatcher,
            IProductReleaseFactory productReleaseFactory,
            ILogger logger)
            : base(metas32, productStateDetector, productReleaseFactory, logger, false)
        {
            upgradeMetaDictionary = metas64.ToDictionary(meta => meta.Version);
            this.productInstaller = productInstaller;
            this.productUpdateSettings = productUpdateSettings;
            this.messageDispatcher = messageDispatcher;
            this.logger = logger;
            // Every value reported to progress is forwarded unchanged as the Progressed event
            // argument.
            progress = new SegmentedProgress(value => Progressed?.Invoke(this, System.EventArgs.Create(value)));
            installOperation = new ExclusiveAsyncOperation<Version, Task>(UpgradeAsync);
            uninstallOperation = new ExclusiveAsyncOperation(UninstallAllArchitecturesAsync);
            // State is detected before the Completed handler is attached; Dispose detaches the
            // handler again.
            DetectState();
            SubscribeToInstallerEvents();
        }

        /// <summary>
        /// Declared with new, so code typed as ProductBase reads the base member, not this field.
        /// </summary>
        public new Zaldaren.ThreeSixty.Common.Deployment.ProductOperation FailedOperation
        {
            get => failedOperation;
            private set
            {
                // An unchanged value returns early, so a no-op set neither notifies nor logs.
                if (failedOperation == value)
                    return;

                using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
                {
                    failedOperation = value;

                    logger.Information(
                        "new FailedOperation: {FailedOperation} ({ProductFamily}, {Architecture}, {ProductChannel}, {LatestAvailableVersion}, {InstalledVersion})",
                        failedOperation, Family, PlatformArchitecture, Channel,
                        LatestAvailableVersion, InstalledVersion.ToInstallationString());
                }
            }
        }

        public override ProductState State
        {
            set
            {
                // An equal state returns early, so no notification is sent.
                if (State == value)
                    return;

                using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
                {
                    base.State = value;
                    logger.Information("{Product} new ProductState: {State}", this, State);
                    // Entering a transitional state clears the last failure, so an old failure is
                    // not shown while a new operation runs.
                    if (State.IsTransitional())
                    {
                        FailedOperation = Zaldaren.ThreeSixty.Common.Deployment.ProductOperation.Unspecified;
                    }
                }
            }
        }

        public bool ShouldPresentAsUpdatesAvailable { get; private set; }
        public void Dispose()
        {
            logger.Information(
                "disposing ({ProductFamily}, {Architecture}, {ProductChannel}, {LatestAvailableVersion}, {InstalledVersion})",
                Family, PlatformArchitecture, Channel, LatestAvailableVersion, InstalledVersion.ToInstallationString());
            UnsubscribeFromInstallerEvents();
        }

        /// <summary>
        /// Installs the latest available version; UpgradeAsync maps that version to a 64-bit meta.
        /// </summary>
        public Task InstallAsync() => InstallAsync(LatestAvailableVersion);

        public async Task InstallAsync(Version version)
            => await installOperation.StartAsync(version).ConfigureAwait(false);

        public Task UninstallAsync()
            => uninstallOperation.StartAsync();

        public void NotifyDownloadCreated() => NotifyDownloadCreated(AssetDownloadType.Product);
        public void NotifyDownloadCreated(AssetDownloadType downloadType)
        {
            // Only the Product download type changes state; other types are ignored.
            switch (downloadType)
            {
                case AssetDownloadType.Product:
                    State = ProductState.DownloadingPending;
                    break;
            }
        }

        public void NotifyDownloadProgressed(int newProgressPercent) => NotifyDownloadProgressed(newProgressPercent, AssetDownloadType.Product);
        public void NotifyDownloadProgressed(int newProgressPercent, AssetDownloadType downloadType)
        {
            switch (downloadType)
            {
                case AssetDownloadType.Product:
                    State = ProductState.Downloading;
                    break;
                default:
                    break;
            }

            // Progress is reported for every download type, even when the state was left
            // unchanged.
            progress.Report(newProgressPercent);
        }
        public void NotifyUpdated(IEnumerable<IProductMeta> newProductMetas = null)
        {
            using var _ = logger.StartActivity(
                "NotifyUpdated from  ({ProductFamily}, {Architecture}, {ProductChannel}, {LatestAvailableVersion}, {InstalledVersion})",
                Family, PlatformArchitecture, Channel, LatestAvailableVersion, InstalledVersion.ToInstallationString());
            // A null argument keeps the current metas and only re-detects.
            if (newProductMetas is not null)
                SetProductMetas(newProductMetas);

            // The detection is unforced, so it changes nothing while the state is transitional.
            DetectState();
        }

        public void ClearFailure()
        {
            FailedOperation = Zaldaren.ThreeSixty.Common.Deployment.ProductOperation.Unspecified;
        }

        private async Task UpgradeAsync(Version version)
        {
            // The exact version is tried first; the branches below pick a nearby 64-bit meta
            // otherwise.
            if (!upgradeMetaDictionary.TryGetValue(version, out var meta))
            {
                // First scenario: let's try nearest neighbour by Minor version, usually only one
                var neighbourCandidates = upgradeMetaDictionary.Keys.Where(metaVersion => metaVersion.Minor == version.Minor)
                    .ToList();
                // With no key sharing the Minor, the nearest Minor wins and Major is ignored. For
                // example, requesting 4.3.7 against 5.1.0 and 4.6.2 gives distances 2 and 3, so
                // 5.1.0 is picked. An empty dictionary makes First throw.
                if (neighbourCandidates.Count == 0)
                {
                    var closestByMinor = upgradeMetaDictionary.Keys
                        .OrderBy(metaVersion => Math.Abs(metaVersion.Minor - version.Minor)).First();
                    meta = upgradeMetaDictionary[closestByMinor];
                }
                else if (neighbourCandidates.Count == 1)
                {
                    // A single candidate is taken whatever its Major or Build. For example, 4.3.7
                    // against 6.3.0 and 4.5.1 picks 6.3.0.
                    meta = upgradeMetaDictionary[neighbourCandidates[0]];
                }
                else
                {
                    // The ordering runs over neighbourCandidates only, so a key with a different
                    // Minor cannot win. Example: requesting 4.3.7 against 4.3.1, 4.3.9 and 5.0.7
                    // picks 4.3.9.
                    var closestByBuild = neighbourCandidates
                        .OrderBy(metaVersion => Math.Abs(metaVersion.Build - version.Build)).First();
                    meta = upgradeMetaDictionary[closestByBuild];
                }
            }

            // From here until each return, installer Completed events do not trigger re-detection.
            isInstalling = true;

            // A remaining 32-bit edition must be uninstalled before the 64-bit install.
            if (productStateDetector.DetectVersion(Family, Channel, Architecture.X86) is not null)
            {
                progress.Reset(3); // 2 more steps ahead -> uninstall and install

                var uninstallResult = await productInstaller
                    .UninstallAsync(this, Architecture.X86, progress).ConfigureAwait(false);

                // Cancellation is handled like failure here, and its operation is recorded as
                // FailedOperation.
                if (uninstallResult.IsFailure || uninstallResult.Canceled)
                {
                    // Forced because the state is still transitional and an unforced detection
                    // would return at once.
                    DetectState(true);

                    FailedOperation = uninstallResult.Operation;
                    // The completion message needs a product, so this instance fills a missing
                    // one.
                    if (uninstallResult.Product == null)
                        uninstallResult.Product = this;

                    NotifyInstallCompleted(uninstallResult);
                    isInstalling = false;

                    return;
                }

                // Moves progress past the uninstall segment before the install starts.
                progress.NextSegment();
            }
            else
            {
                progress.Reset(2); // no remove operation -> only install step
            }

            var productOperationResult = await productInstaller.InstallAsync(this, meta, progress).ConfigureAwait(false);

            using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
            {
                // After a successful install, the newest 64-bit version is thawed and any older
                // one is frozen at its version. For example, with keys 4.2.0 and 4.3.1, installing
                // 4.2.0 freezes at 4.2.0, while installing 4.3.1 thaws.
                if (!(productOperationResult is null || productOperationResult.IsFailure || productOperationResult.Canceled) && productInstaller.SupportsFreezing)
                {
                    if (productOperationResult.Version == upgradeMetaDictionary.Keys.Max())
                    {
                        productUpdateSettings.Thaw(this);
                    }
                    else
                    {
                        productUpdateSettings.Freeze(this, productOperationResult.Version);
                    }
                }
                // Analytics are logged only for an install that neither failed nor was canceled.
                if (!productOperationResult.Canceled && !productOperationResult.IsFailure)
                {
                    LogInstallAnalytics(productOperationResult.Version);
                }
                // Forced re-detection refreshes InstalledVersion, which the message below reads.
                DetectState(true);
                // Only a failure is kept; a canceled install clears FailedOperation.
                FailedOperation = productOperationResult.IsFailure ? productOperationResult.Operation : Zaldaren.ThreeSixty.Common.Deployment.ProductOperation.Unspecified;

                NotifyInstallCompleted(ProductOperationResult.InstallSucceeded(this, InstalledVersion));
            }

            isInstalling = false;
        }

        /// <summary>
        /// Removes the 32-bit edition if present, then the 64-bit one, using one progress segment
        /// per step.
        /// </summary>
        private async Task UninstallAllArchitecturesAsync()
        {
            isInstalling = true;

            if (productStateDetector.DetectVersion(Family, Channel, Architecture.X86) is not null)
            {
                progress.Reset(2); // 1 more step ahead -> uninstall

                var x86UninstallResult = await productInstaller.UninstallAsync(this, Architecture.X86, progress).ConfigureAwait(false);

                // A failed or canceled 32-bit uninstall stops here, before the 64-bit uninstall is
                // attempted.
                if (x86UninstallResult.IsFailure || x86UninstallResult.Canceled)
                {
                    FailedOperation = x86UninstallResult.Operation;
                    if (x86UninstallResult.Product == null)
                        x86UninstallResult.Product = this;

                    DetectState(true);
                    NotifyInstallCompleted(x86UninstallResult);
                    isInstalling = false;

                    return;
                }

                // Forced detection records the removal of the 32-bit edition before the 64-bit
                // step.
                DetectState(true);
                progress.NextSegment();
            }
            else
            {
                // A single segment covers the only remaining step, the 64-bit uninstall.
                progress.Reset(1); // no remove operation -> no step ahead
            }

            var x64UninstallResult = await productInstaller.UninstallAsync(this, Architecture.X64, progress).ConfigureAwait(false);

            using (StateOrFailedOperationChangedNotification.Get(this, messageDispatcher))
            {
                // Update settings are thawed only when the 64-bit uninstall succeeded and the
                // installer supports freezing.
                if (!(x64UninstallResult is null || x64UninstallResult.IsFailure || x64UninstallResult.Canceled) && productInstaller.SupportsFreezing)
                {
                    productUpdateSettings.Thaw(this);
                }
                DetectState(true);
                // The null-conditional check leaves FailedOperation at Unspecified when there is
                // no result.
                FailedOperation = (x64UninstallResult?.IsFailure == true) ? x64UninstallResult.Operation : Zaldaren.ThreeSixty.Common.Deployment.ProductOperation.Unspecified;

                NotifyInstallCompleted(ProductOperationResult.UninstallSucceeded(this, InstalledVersion));
            }

            isInstalling = false;
        }

        /// <summary>
        /// The hash comes from object identity, so it stays stable while the state and versions
        /// change.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override void DetectState(bool forceUpdate = false)
        {
            using var _ = logger.StartActivity(
                "DetectState {forceUpdate} ({ProductFamily}, {Architecture}, {ProductChannel}, {LatestAvailableVersion}, {InstalledVersion})",
                forceUpdate, Family, PlatformArchitecture, Channel, LatestAvailableVersion, InstalledVersion.ToInstallationString());
            // Unforced calls leave a transitional state untouched; the operations force detection
            // when they finish.
            if (!forceUpdate && State.IsTransitional())
                return;

            // A result other than Unknown means the 64-bit edition is treated as present, and
            // detection uses the 64-bit metas.
            ProductState otherState = productStateDetector.Detect(upgradeMetaDictionary.Values.ToList(), Family, Channel, Architecture.X64);
            if (otherState != ProductState.Unknown)
            {
                // Family and channel come from the first 64-bit meta; First throws when there are
                // no 64-bit metas.
                var meta = upgradeMetaDictionary.Values.First();
                var x86Version = productStateDetector.DetectVersion(meta.ProductFamily, meta.ProductChannel, Architecture.X86);
                var installedVersion = InstalledVersion = productStateDetector.DetectVersion(meta.ProductFamily, meta.ProductChannel, Architecture.X64);
                PlatformArchitecture = Architecture.X64;
                var x86Frozen = productUpdateSettings.IsFrozen(meta.ProductFamily, meta.ProductChannel, x86Version);
                // A frozen 64-bit install is shown as frozen, not installed, with updates
                // available, but only while an unfrozen 32-bit edition remains. In every other
                // case the detector's result is used.
                if (productUpdateSettings.IsFrozen(meta.ProductFamily, meta.ProductChannel, installedVersion) && x86Version is not null && !x86Frozen)
                {
                    State = ProductState.Frozen | ProductState.NotInstalled;
                    ShouldPresentAsUpdatesAvailable = true;
                }
                else
                {
                    State = otherState;
                    ShouldPresentAsUpdatesAvailable = false;
                }
                return;
            }
            // Without a 64-bit edition, state and version come from the 32-bit metas of the base
            // class.
            State = productStateDetector.Detect(this);
            InstalledVersion = productStateDetector.DetectVersion(this);

            // An out-of-date product that is frozen is shown as not installed and frozen, but
            // only when upgrade metas exist.
            if (State == ProductState.OutOfDate && productUpdateSettings.IsFrozen(this, InstalledVersion) && upgradeMetaDictionary.Any())
                State = ProductState.NotInstalled | ProductState.Frozen;
        }

        private void SubscribeToInstallerEvents()
        {
            productInstaller.Completed += ProductInstallerOnCompleted;
        }

        private void UnsubscribeFromInstallerEvents()
        {
            productInstaller.Completed -= ProductInstallerOnCompleted;
        }

        /// <summary>
        /// Reacts to installer completions that were not started by this instance.
        /// </summary>
        private void ProductInstallerOnCompleted(object sender, EventArgs<ProductOperationResult> eventArgs)
        {
            // Own operations run their own forced detection, so events raised during them are
            // skipped.
            if (isInstalling)
                return;

            var result = eventArgs.Value;

            // Only results for the same family trigger detection, and it is unforced.
            if (Family == result.Family)
                DetectState();
        }

        /// <summary>
        /// Wraps the result in a ProductOperationCompleted message and dispatches it.
        /// </summary>
        private void NotifyInstallCompleted(ProductOperationResult productOperationResult)
        {
            messageDispatcher.Dispatch(new ProductOperationCompleted(productOperationResult));
        }
    }
}
