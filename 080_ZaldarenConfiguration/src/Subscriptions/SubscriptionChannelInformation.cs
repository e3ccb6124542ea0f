using Zaldaren.Configuration.Properties;
using Autofac;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Represents an implementation of the <see cref="ISubscriptionChannelInformation"/> interface.
/// </summary>
public sealed class SubscriptionChannelInformation : ISubscriptionChannelInformation
{
    private readonly IBuildConfiguration buildConfiguration;

    /// <summary>
    /// Gets the raw build channel ID, or "stable" when no channel ID is set.
    /// </summary>
    public string RawChannelId => string.IsNullOrWhiteSpace(BuildResources.SubscriptionChannelId)
        ? "stable"
        : BuildResources.SubscriptionChannelId;

    /// <inheritdoc/>
    public string ChannelId
    {
        get
        {
            // ChannelId is empty when no ID is built in, unlike RawChannelId, so
            // AppendChannelIdIfSet leaves text unchanged on those builds.
            if (!ShouldShowChannelId())
            {
                return string.Empty;
            }

            return BuildResources.SubscriptionChannelId;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionChannelInformation"/> class.
    /// </summary>
    /// <param name="buildConfiguration">The <see cref="IBuildConfiguration">build configuration</see>.</param>
    public SubscriptionChannelInformation(IBuildConfiguration buildConfiguration)
    {
        this.buildConfiguration = buildConfiguration;
    }

    /// <inheritdoc/>
    public string AppendChannelIdIfSet(string existingText)
    {
        if (!string.IsNullOrEmpty(ChannelId))
        {
            // One space separates the parts: "Editor" with "beta" gives "Editor beta".
            return AppendChannelId(existingText, ChannelId);
        }

        return existingText;
    }

    /// <summary>
    /// Appends the channel ID to the supplied text.
    /// </summary>
    public static string AppendChannelId(string existingText, string channelId) => $"{existingText} {channelId}";

    /// <summary>
    /// This checks IsNullOrEmpty while RawChannelId checks IsNullOrWhiteSpace, so a whitespace-only
    /// ID is shown here yet RawChannelId reports "stable".
    /// </summary>
    private bool ShouldShowChannelId() => !string.IsNullOrEmpty(BuildResources.SubscriptionChannelId);
}
