/*
 * Gives each release channel a stability rank by its list position, from Canary 0 up to Perpetual
 * 4, and -1 for any other value, including Unknown.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

public static class ProductChannelExtensions
{
    private static readonly List<ProductChannel> OrderedProductChannels =
        [ProductChannel.Canary, ProductChannel.Dev, ProductChannel.Beta, ProductChannel.Stable, ProductChannel.Perpetual];

    public static int Stability(this ProductChannel channel) => OrderedProductChannels.IndexOf(channel);
}
