/*
 * Maps a channel id string to a ProductChannel, checking the three stage ids first,
 * case-insensitively.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

public static class ProductChannelIds
{
    public const string BetaStage = "beta_stage";

    public const string StableStage = "stable_stage";

    public const string PerpetualStage = "perpetual_stage";

    public static ProductChannel GetProductChannel(string channelId)
    {
        if (channelId.Equals(BetaStage, StringComparison.OrdinalIgnoreCase))
        {
            return ProductChannel.Beta;
        }

        if (channelId.Equals(StableStage, StringComparison.OrdinalIgnoreCase))
        {
            return ProductChannel.Stable;
        }

        if (channelId.Equals(PerpetualStage, StringComparison.OrdinalIgnoreCase))
        {
            return ProductChannel.Perpetual;
        }

        // Any other id goes through FromRubyCase and then Enum.TryParse, which is case-sensitive
        // in this overload; a failed parse gives Unknown.
        return Enum.TryParse(channelId.FromRubyCase(), out ProductChannel productChannel)
                ? productChannel
                : ProductChannel.Unknown;
    }
}
