/*
 * Extension helpers that decide whether a product and a metadata entry describe the same product,
 * build channel-tagged product names for analytics, and tell defined channels apart from Unknown
 * or out-of-range values.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.ThreeSixty.Model;

public static class ProductExtensions
{
    public static bool IsMatch(this IProduct product, IProductMeta productMeta)
    {
        if (product.Family != productMeta.ProductFamily)
        {
            return false;
        }

        if (product.Channel != productMeta.ProductChannel)
        {
            return false;
        }

        // A side that has no architecture counts as X86, so a plain product matches only X86
        // metas.
        var productArchitecture = (product as IArchitectureAwareProduct)?.PlatformArchitecture ?? Architecture.X86;
        var productMetaArchitecture = (productMeta as IArchitectureAwareProduct)?.PlatformArchitecture ?? Architecture.X86;
        return productArchitecture == productMetaArchitecture;
    }

    /// <summary>
    /// Ignores architecture, so metas for every architecture of the same family and channel match.
    /// </summary>
    public static bool IsArchitectureAgnosticMatch(this IProduct product, IProductMeta productMeta)
    {
        return product.Family == productMeta.ProductFamily &&
               product.Channel == productMeta.ProductChannel;
    }

    /// <summary>
    /// This is for use specifically for analytics used to differentiate usage between release channel products.
    /// Probably not useful for other things.
    /// </summary>
    public static string GetChannelVersionedProductName(this IProduct product) => product.Channel.GetChannelVersionedProductName(product.Name);

    /// <summary>
    /// Stable, Perpetual and Unknown keep the plain name; Canary, Dev and Beta pass their readable
    /// channel name to AppendChannelId; any value outside the enum throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static string GetChannelVersionedProductName(this ProductChannel channel, string productName)
    {
        return channel switch
        {
            ProductChannel.Unknown => productName,
            ProductChannel.Stable => productName,
            ProductChannel.Perpetual => productName,
            ProductChannel.Canary => SubscriptionChannelInformation.AppendChannelId(productName, channel.ToHumanReadableString()),
            ProductChannel.Dev => SubscriptionChannelInformation.AppendChannelId(productName, channel.ToHumanReadableString()),
            ProductChannel.Beta => SubscriptionChannelInformation.AppendChannelId(productName, channel.ToHumanReadableString()),
            _ => throw new ArgumentOutOfRangeException(nameof(channel), "Unexpected product channel value: " + channel.ToHumanReadableString())
        };
    }

    /// <summary>
    /// Returns false for Unknown and for any integer cast to ProductChannel that matches no case
    /// below.
    /// </summary>
    public static bool IsKnownValue(this ProductChannel channel)
    {
        return channel switch
        {
            ProductChannel.Canary => true,
            ProductChannel.Dev => true,
            ProductChannel.Beta => true,
            ProductChannel.Stable => true,
            ProductChannel.Perpetual => true,
            _ => false,
        };
    }
}
