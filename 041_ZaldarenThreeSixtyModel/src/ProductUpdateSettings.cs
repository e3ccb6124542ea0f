/*
 * Freezes a product's updates by storing a version under a settings key built from family and
 * channel; IsFrozen is true only when the stored text equals the queried version's text. Freeze
 * and Thaw also send analytics events, and Thaw does nothing, analytics included, when no
 * non-blank value is stored.
 */
using System;
using Zaldaren.Model;
using System.Collections.Generic;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model;

public sealed class ProductUpdateSettings : IProductUpdateSettings
{
    /// <summary>
    /// Formats as, for example, PreserveOlderProduct_Studio_Stable; architecture is not part of the
    /// key, so all architectures of a family and channel share one freeze.
    /// </summary>
    private const string SettingsKeyFormat = "PreserveOlderProduct_{0}_{1}";

    private readonly ISettings settings;
    private readonly ILegacyAnalytics analytics;

    public ProductUpdateSettings(ISettings settings, ILegacyAnalytics analytics)
    {
        this.settings = settings;
        this.analytics = analytics;
    }

    /// <summary>
    /// Overwrites any earlier frozen version stored under the same key.
    /// </summary>
    public void Freeze(IProduct product, Version version)
    {
        analytics.Track("product-updates-frozen", CreateAnalyticsProperties(product, version));
        Set(product, version);
    }

    public void Thaw(IProduct product)
    {
        if (!KeyExists(product))
        {
            return;
        }

        analytics.Track("product-updates-thawed", CreateAnalyticsProperties(product));
        settings.Delete(GetKey(product.Family, product.Channel));
    }

    public bool IsFrozen(IProduct product, Version version)
    {
        return IsFrozen(product.Family, product.Channel, version);
    }

    public bool IsFrozen(ProductFamily family, ProductChannel channel, Version version)
    {
        if (version is null)
        {
            return false;
        }

        // Compares strings, so a stored 1.2 does not match a queried 1.2.0, because
        // Version.ToString keeps the component count.
        return settings
               .Read(GetKey(family, channel))?.ToString() == version.ToString();
    }

    private bool KeyExists(IProduct product)
    {
        return !string.IsNullOrWhiteSpace(
            settings.Read(GetKey(product.Family, product.Channel))?.ToString());
    }

    private void Set(IProduct product, Version version)
    {
        settings.Write(GetKey(product.Family, product.Channel), version.ToString());
    }

    private static string GetKey(ProductFamily family, ProductChannel channel)
    {
        return string.Format(SettingsKeyFormat, family, channel);
    }

    private static Dictionary<string, object> CreateAnalyticsProperties(IProduct product, Version version = null)
    {
        var properties = new Dictionary<string, object>
        {
            { "frozen-product", product.ToString() },
        };

        // The version entry appears only for Freeze; Thaw sends the product text alone.
        if (version is not null)
        {
            properties["frozen-product-version"] = version;
        }

        return properties;
    }
}
