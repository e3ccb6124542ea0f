using System;
using System.Globalization;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// The running product's name, version and path segments. Subscription builds are major version
/// 360: the versioned segment is "360", and channels other than stable append their id
/// ("360beta").
/// </summary>
internal sealed class ProductInformationBase : IProductInformationBase
{
    private const string StableChannelId = "stable";

    private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

    public ProductInformationBase(
        IBuildConfiguration buildConfiguration,
        ISubscriptionChannelInformation subscriptionChannelInformation,
        string productEnumAsString,
        string productName,
        Version assemblyVersion,
        string informationalVersion)
    {
        this.subscriptionChannelInformation = subscriptionChannelInformation;
        ProductEnumAsString = productEnumAsString;
        ProductName = productName;
        AssemblyVersion = assemblyVersion;
        InformationalVersion = informationalVersion;
    }

    public Version AssemblyVersion { get; }

    public int BuildConfigurationMajorVersion => BuildConfigurationConstants.SubscriptionBuildConfigurationMajorVersion;

    public string ChannelVersionedPathSegment =>
        string.Equals(subscriptionChannelInformation.RawChannelId, StableChannelId, StringComparison.OrdinalIgnoreCase)
            ? VersionedPathSegment
            : VersionedPathSegment + subscriptionChannelInformation.RawChannelId;

    public string InformationalVersion { get; }

    public string ProductEnumAsString { get; }

    public string ProductName { get; }

    public string VersionedPathSegment => BuildConfigurationMajorVersion.ToString(CultureInfo.InvariantCulture);
}
