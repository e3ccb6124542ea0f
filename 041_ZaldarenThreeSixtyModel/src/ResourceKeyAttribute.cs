/*
 * Attaches a localization key and a headshot localization key to a field, where reflection can
 * read them.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[AttributeUsage(AttributeTargets.Field)]
public sealed class ResourceKeyAttribute: Attribute
{
    public string LocalizationKey { get; }

    public string HeadshotLocalizationKey { get; }

    /// <summary>
    /// The one-key form passes the same key twice, so both properties hold equal values.
    /// </summary>
    public ResourceKeyAttribute(string localizationKey) : this(localizationKey, localizationKey)
    {
    }

    public ResourceKeyAttribute(string localizationKey, string headshotLocalizationKey)
    {
        LocalizationKey = localizationKey;
        HeadshotLocalizationKey = headshotLocalizationKey;
    }
}
