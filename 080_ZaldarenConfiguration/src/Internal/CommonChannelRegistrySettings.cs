using System.Text;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Channel-specific registry settings implementation of <see cref="ICommonChannelSettings" /> that uses the Windows Registry to persist data.
/// <para>Used when the channel ID does not match our particular name pattern registry style.</para>
/// </summary>
internal sealed class CommonChannelRegistrySettings : RegistrySettingsBase, ICommonChannelSettings
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CommonChannelRegistrySettings"/> class.
    /// </summary>
    /// <param name="buildConfiguration">
    /// Stores a <see cref="IBuildConfiguration"/> that serves saved build configuration information.
    /// </param>
    /// <param name="registryUtils">
    /// Stores a <see cref="IRegistryUtils"/> that serves registry info.
    /// </param>
    public CommonChannelRegistrySettings(IBuildConfiguration buildConfiguration, IRegistryUtils registryUtils)
        : base(GetRegistryPath(buildConfiguration), registryUtils)
    {
    }

    private static string GetRegistryPath(IBuildConfiguration buildConfiguration)
    {
        // The path is fixed at construction. A later change to the channel ID does not move these
        // settings.
        var pathBuilder = new StringBuilder(RegistryHelper.CommonRegistryPath);

        //settings wont have been migrated yet when this is called..we need the channel id *raw* as it is now
        var channelInformation = new SubscriptionChannelInformation(buildConfiguration);

        // The raw ID is upper-cased, so channel IDs that differ only by case share one registry
        // key.
        pathBuilder.Append("\\" + channelInformation.RawChannelId.ToUpperInvariant());
        pathBuilder.Append("\\Settings");

        return pathBuilder.ToString();
    }
}
