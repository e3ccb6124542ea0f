/*
 * Decides a product's ProductState from its metadata entries, queued downloads, the installed
 * version found by upgrade code, freeze settings and enterprise overrides. The IProduct overload
 * resolves metas and architecture, then the main Detect checks foreground downloads, the
 * DesktopApp branch, the installed version, the freeze and available updates, in that order. The
 * DesktopApp branch adds build-channel, update-disable and sign-in rules and can fall back to
 * comparing against the least stable desktop channel in the library. DetectVersion maps family,
 * channel and architecture to an upgrade code and asks the installation detector for the installed
 * version.
 */
using System;
using Zaldaren.Model;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Serilog;
using SerilogTracing;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ProductInstallation;

namespace Zaldaren.ThreeSixty.Model;

public sealed class ProductStateDetector : IProductStateDetector
{
    private readonly IProductLibrary productLibrary;
    private readonly IInstallationDetector productInstallationDetector;
    private readonly IProductMetaResolver productMetaResolver;
    private readonly IProductUpdateSettings productUpdateSettings;
    private readonly IEnterpriseOverrides enterpriseOverrides;
    /// <summary>
    /// Built from the build configuration; DetectDesktopAppState reads its ChannelId to spot local
    /// builds.
    /// </summary>
    private readonly SubscriptionChannelInformation subscriptionChannelInformation;
    private readonly ISignInState signInState;
    private readonly ILogger logger;

    public ProductStateDetector(IProductLibrary productLibrary, IInstallationDetector productInstallationDetector,
        IProductMetaResolver productMetaResolver, IProductUpdateSettings productUpdateSettings,
        IEnterpriseOverrides enterpriseOverrides, IBuildConfiguration buildConfiguration, ISignInState signInState, ILogger logger)
    {
        this.productLibrary = productLibrary;
        this.productInstallationDetector = productInstallationDetector;
        this.productMetaResolver = productMetaResolver;
        this.productUpdateSettings = productUpdateSettings;
        this.enterpriseOverrides = enterpriseOverrides;
        this.subscriptionChannelInformation = new SubscriptionChannelInformation(buildConfiguration);
        this.signInState = signInState;
        this.logger = logger;
    }

    public ProductState Detect(List<IProductMeta> metas, ProductFamily productFamily, ProductChannel productChannel, Architecture architecture)
    {
        using var _ = logger.StartActivity("Detect {metas} for {ProductFamily} {ProductChannel} {Architecture}",
            metas, productFamily, productChannel, architecture);

        // Lazy: Any stops at the first foreground download, so later metas are not looked up.
        var downloads = metas.Select(meta => productLibrary.GetDownload(meta.Id));
        // The property pattern skips metas with no download and downloads of any other type.
        var anyForegroundQueued = downloads.Any(download => download is { Type: AssetDownloadType.Foreground });
        if (anyForegroundQueued)
        {
            return ProductState.DownloadQueued;
        }

        // Read before the DesktopApp branch because both paths need it.
        var installedVersion = DetectVersion(productFamily, productChannel, architecture);
        if (productFamily == ProductFamily.DesktopApp)
        {
            // metas must be non-empty here, since Last throws on an empty sequence; it passes the
            // entry with the highest version.
            return DetectDesktopAppState(metas.OrderBy(meta => meta.Version).Last(), installedVersion);
        }

        logger.Information("installed version is {InstalledVersion} for {ProductFamily} {ProductChannel} {Architecture}",
            installedVersion.ToInstallationString(), productFamily, productChannel, architecture);

        // A missing install is reported before the freeze and update checks run.
        if (installedVersion == null)
        {
            return ProductState.Uninstalled;
        }

        var latestAvailableVersion = metas.Max(meta => meta.Version);

        // A freeze recorded at exactly the installed version reports UpToDate even when newer
        // metas exist.
        if (productUpdateSettings.IsFrozen(productFamily, productChannel, installedVersion))
        {
            return ProductState.UpToDate;
        }

        // Any inequality counts, so installed 3.2 against latest 3.1 also gives OutOfDate unless
        // enterprise overrides disable updates.
        if (installedVersion != latestAvailableVersion && !enterpriseOverrides.AreUpdatesDisabled)
        {
            return ProductState.OutOfDate;
        }

        // An older install reaches this point only when updates are disabled; the warning is
        // logged but the state stays UpToDate.
        if (installedVersion < latestAvailableVersion)
        {
            logger.Warning("{ProductFamily} {ProductChannel} {Architecture} is OutOfDate but updates are disabled. Returning {ProductState}",
                productFamily, productChannel, architecture, ProductState.UpToDate);
        }

        return ProductState.UpToDate;
    }

    public ProductState Detect(IProduct product)
    {
        var metas = productMetaResolver.GetAll(product).ToList();
        var productFamily = product.Family;
        var productChannel = product.Channel;
        // Products without architecture count as X86, the same default ProductBase and IsMatch
        // use.
        var platformArchitecture = (product as IArchitectureAwareProduct)?.PlatformArchitecture ?? Architecture.X86;

        return Detect(metas, productFamily, productChannel, platformArchitecture);
    }

    public Version DetectVersion(IProduct product)
    {
        // Same lookup that ProductBase uses for UpgradeCode, so both check the same installation.
        var upgradeCode = UpgradeCodeLookup.Lookup(product.Family, product.Channel,
            (product as IArchitectureAwareProduct)?.PlatformArchitecture ?? Architecture.X86);
        return productInstallationDetector.Detect(upgradeCode);
    }

    public Version DetectVersion(ProductFamily family, ProductChannel channel, Architecture architecture)
    {
        var upgradeCode = UpgradeCodeLookup.Lookup(family, channel, architecture);
        return productInstallationDetector.Detect(upgradeCode);
    }

    /// <summary>
    /// Checks run in this order: the local-build guard, then the enterprise disable, then signed-in
    /// users go straight to the least-stable comparison; after that a missing install gives
    /// Uninstalled, a newer latest version gives OutOfDate, and the AllowOutdatedSignedOutUpdates
    /// feature can send equal-or-newer installs to the least-stable comparison.
    /// </summary>
    private ProductState DetectDesktopAppState(IProductMeta latestMetaInAnyChannel, Version installedVersion)
    {
        using var _ = logger.StartActivity("DetectDesktopAppState for {LatestProductFamily} {LatestProductChannel} version {LatestVersion}, installed version {InstalledVersion}",
            latestMetaInAnyChannel?.ProductFamily, latestMetaInAnyChannel?.ProductChannel, latestMetaInAnyChannel?.Version, installedVersion);

        // A build whose channel id is local, compared case-insensitively, reports no updates
        // unless Allow360UpdatesInLocal is available.
        if (!Features.Allow360UpdatesInLocal.IsAvailable() && subscriptionChannelInformation.ChannelId.Equals("local", StringComparison.OrdinalIgnoreCase))
        {
            logger.Warning("updates are disabled for LOCAL builds, returning {ProductState}", ProductState.UpToDate);
            return ProductState.UpToDate;
        }

        if (enterpriseOverrides.AreUpdatesDisabled)
        {
            logger.Warning("updates are disabled, returning {ProductState}", ProductState.UpToDate);
            return ProductState.UpToDate;
        }

        // Signed-in users skip the missing-install check, so a null installedVersion also reaches
        // the least-stable comparison.
        if (signInState.IsSignedIn)
        {
            return DetectLeastStableDesktopAppState(latestMetaInAnyChannel, installedVersion);
        }

        if (installedVersion == null)
        {
            logger.Information("no installed desktop app version was detected, returning {ProductState}", ProductState.Uninstalled);
            return ProductState.Uninstalled;
        }

        if (latestMetaInAnyChannel.Version > installedVersion)
        {
            logger.Information("latest version in any channel is newer than latest installed version, returning {ProductState}", ProductState.OutOfDate);
            return ProductState.OutOfDate;
        }

        if (Features.AllowOutdatedSignedOutUpdates.IsAvailable())
        {
            logger.Information("feature AllowOutdatedSignedOutUpdates is enabled");
            return DetectLeastStableDesktopAppState(latestMetaInAnyChannel, installedVersion);
        }

        logger.Information("latest installed version is newer or equal to latest version in any channel, returning {ProductState}", ProductState.UpToDate);
        return ProductState.UpToDate;
    }

    /// <summary>
    /// Anything other than an exact version match looks at every DesktopApp meta in the library: if
    /// the latest meta is in the least stable channel the result is OutOfDate, otherwise
    /// Uninstalled. With Beta and Stable metas, Beta (2) is least stable, so a latest Stable 5.0
    /// against installed 4.0 gives Uninstalled.
    /// </summary>
    private ProductState DetectLeastStableDesktopAppState(IProductMeta latestMetaInAnyChannel, Version installedVersion)
    {
        if (latestMetaInAnyChannel.Version == installedVersion)
        {
            logger.Information("latest version is installed, returning {ProductState}", ProductState.UpToDate);
            return ProductState.UpToDate;
        }

        // if this isn't bulletproof, that is OK. the code above is a safeguard to support signed-out users who already have the highest-stability version installed
        ProductChannel leastStableAvailableChannel = productLibrary.Metas
            .Where(meta => meta.ProductFamily == ProductFamily.DesktopApp)
            .OrderBy(meta => meta.ProductChannel.Stability())
            .First().ProductChannel;

        // Stability puts Unknown at -1, so an Unknown-channel desktop meta in the library would
        // rank as least stable, ahead of Canary.
        if (latestMetaInAnyChannel.ProductChannel == leastStableAvailableChannel)
        {
            logger.Information("{LeastStableChannel} is the least stable available channel, returning {ProductState}",
                leastStableAvailableChannel, ProductState.OutOfDate);
            return ProductState.OutOfDate;
        }

        logger.Information("latest available desktop app channel {LatestChannel} differs from least stable available channel {LeastStableChannel}, returning {ProductState}",
            latestMetaInAnyChannel.ProductChannel, leastStableAvailableChannel, ProductState.Uninstalled);
        return ProductState.Uninstalled;
    }
}
