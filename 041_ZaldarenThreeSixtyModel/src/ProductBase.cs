/*
 * Represents one installable product, identified by family, channel and platform architecture,
 * built from a non-empty set of release metadata entries. The constructor takes its identity from
 * the first entry, derives the upgrade code from it, and by default asks the injected state
 * detector for State and InstalledVersion. The entry with the highest Version backs
 * LatestAvailableVersion, and AllVersions turns every entry into a release through the factory.
 * Equality and hashing use family, channel and architecture, and a product without architecture
 * counts as X86. CompareTo orders by a fixed family list, then by architecture, then by channel
 * stability.
 */
using System;
using Zaldaren.Model;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Model;

public class ProductBase : IProduct, IArchitectureAwareProduct
{
    protected readonly IProductStateDetector productStateDetector;
    private readonly IProductReleaseFactory productReleaseFactory;
    private readonly ILogger logger;

    /// <summary>
    /// Family sort order for CompareTo; a family not in this list gets IndexOf -1 and sorts ahead
    /// of Replay.
    /// </summary>
    private static readonly List<ProductFamily> OrderedProductFamilies =
        [ProductFamily.Replay, ProductFamily.Peek, ProductFamily.Studio, ProductFamily.Storyline, ProductFamily.DesktopApp];

    private IList<IProductMeta> productMetas;

    public ProductBase(IEnumerable<IProductMeta> productMetas, IProductStateDetector productStateDetector, IProductReleaseFactory productReleaseFactory, ILogger logger)
        : this(productMetas, productStateDetector, productReleaseFactory, logger, true)
    {
    }

    /// <summary>
    /// The assignments run in a set order: metas first so First has a list to read, the
    /// architecture before the upgrade-code lookup, and the detector before DetectState. Passing
    /// false skips that first detection, so InstalledVersion stays null until DetectState runs.
    /// </summary>
    protected ProductBase(IEnumerable<IProductMeta> productMetas, IProductStateDetector productStateDetector, IProductReleaseFactory productReleaseFactory, ILogger logger, bool detectStateOnConstruct)
    {
        this.productReleaseFactory = productReleaseFactory;
        this.logger = logger;

        SetProductMetas(productMetas);

        this.productStateDetector = productStateDetector;

        // The sequence must hold at least one entry, since First throws on an empty one; only this
        // first entry supplies Family, Channel, Name and architecture.
        var productMeta = this.productMetas.First();
        Family = productMeta.ProductFamily;
        Channel = productMeta.ProductChannel;
        Name = productMeta.Name;

        // A meta without architecture leaves PlatformArchitecture at the enum default, X86.
        if (productMeta is IArchitectureAwareProduct architectureAwareProduct)
        {
            PlatformArchitecture = architectureAwareProduct.PlatformArchitecture;
        }

        UpgradeCode = UpgradeCodeLookup.Lookup(Family, Channel, PlatformArchitecture);

        if (detectStateOnConstruct)
        {
            DetectState(false);
        }
    }

    protected void SetProductMetas(IEnumerable<IProductMeta> newProductMetas)
    {
        // ToList takes a snapshot of the passed sequence; an empty sequence leaves
        // LatestAvailableProductMeta null, and on a tie MaxBy keeps the first entry with the
        // highest version.
        productMetas = newProductMetas.ToList();
        LatestAvailableProductMeta = productMetas.MaxBy(productMeta => productMeta.Version);
    }

    private IProductMeta LatestAvailableProductMeta { get; set; }

    public ProductFamily Family { get; }

    public ProductChannel Channel { get; }

    public string Name { get; }

    public virtual ProductState State { get; set; }

    public Guid UpgradeCode { get; }

    public Version InstalledVersion { get; protected set; }

    public Version LatestAvailableVersion => LatestAvailableProductMeta.Version;

    public Architecture PlatformArchitecture { get; protected set; }

    #region Equals / CompareTo

    public IEnumerable<IProductRelease> AllVersions()
    {
        // Deferred: each enumeration asks the factory for new release objects over the list held
        // when this was called.
        return productMetas.Select(productMeta => productReleaseFactory.Create(this, productMeta));
    }

    public bool Equals(IProduct other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // A product that is not architecture-aware matches only when this one is X86; name and
        // versions play no part.
        return Family == other.Family &&
               Channel == other.Channel &&
               ((other is IArchitectureAwareProduct architectureAwareProduct &&
                 architectureAwareProduct.PlatformArchitecture == PlatformArchitecture)
                || (!(other is IArchitectureAwareProduct) && PlatformArchitecture == Architecture.X86));
    }

    public int CompareTo(IProduct other)
    {
        var familyCompare = OrderedProductFamilies.IndexOf(Family)
            .CompareTo(OrderedProductFamilies.IndexOf(other.Family));
        if (familyCompare != 0)
        {
            return familyCompare;
        }

        // Architecture is compared only when the other product exposes one; otherwise the tie
        // falls through to the channel.
        if (other is IArchitectureAwareProduct { PlatformArchitecture: var otherPlatformArchitecture })
        {
            if (otherPlatformArchitecture.CompareTo(PlatformArchitecture) != 0)
            {
                return PlatformArchitecture.CompareTo(otherPlatformArchitecture);
            }
        }

        // The operands are reversed so the more stable channel sorts first: for this Stable (3)
        // against Beta (2), 2.CompareTo(3) gives -1.
        return other.Channel.Stability().CompareTo(Channel.Stability());
    }

    #endregion

    protected virtual void DetectState(bool forceUpdate = false)
    {
        using (logger.StartActivity("DetectState {forceUpdate} for {ProductFamily} {ProductChannel} {Architecture}",
                   forceUpdate, Family, Channel, PlatformArchitecture))
        {
            // forceUpdate bypasses this guard and re-reads both values even while State is
            // transitional.
            if (!forceUpdate && State.IsTransitional())
            {
                // Don't override anything if product is in a transitional state
                return;
            }

            State = productStateDetector.Detect(this);
            InstalledVersion = productStateDetector.DetectVersion(this);
        }
    }

    protected void LogInstallAnalytics(Version installedVersion)
    {
        // installedVersion is the version being installed and must be passed before
        // InstalledVersion changes to it: current 2.1 and new 2.0 gives Downgrade, new 2.1 or
        // higher gives Upgrade, and no current version gives New.
        var installType = (installedVersion, InstalledVersion) switch
        {
            (_, null) => InstallType.New,
            var (_, current) when installedVersion < current => InstallType.Downgrade,
            _ => InstallType.Upgrade
        };

        Instances.Analytics.Track("product-install", new Dictionary<string, object>
        {
            { "product-install-name", Name },
            { "product-install-current-version", InstalledVersion?.ToString() },
            { "product-install-new-version", installedVersion.ToString() },
            { "product-install-type", installType.ToHumanReadableString() },
        });
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Anything that is not an IProduct becomes null and compares unequal.
        return Equals(obj as IProduct);
    }

    public override int GetHashCode()
    {
        // unchecked lets the multiplication wrap on overflow; equal products hash alike because
        // Equals compares the same three fields.
        unchecked
        {
            return ((int)Family * 397) ^
                   ((int)Channel) ^
                   ((int)PlatformArchitecture == (int)Architecture.X86
                       ? 0 // default to value 0 for X86 to purposefully match any existing hash codes
                       : PlatformArchitecture.GetHashCode() * 23);
        }
    }

    public override string ToString()
    {
        return $"{nameof(Product)} {{{Family}, {PlatformArchitecture}, {Channel}, {nameof(LatestAvailableVersion)}={LatestAvailableVersion}, {nameof(InstalledVersion)}={InstalledVersion.ToInstallationString()}}}";
    }

    private enum InstallType
    {
        New,
        Upgrade,
        Downgrade
    }
}
