/*
 * Looks up the ResourceKeyAttribute on an enum value's field by reflection and returns its plain
 * or headshot key, throwing InvalidOperationException if the field lacks one.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

public static class LocalizationKeyExtensions {
    public static string GetLocalizationKey(this Enum item, bool headshot = false) {
        var enumMember = item.GetType().GetField(item.ToString());
        var myAttributes = enumMember.GetCustomAttributes(typeof(ResourceKeyAttribute), false) as ResourceKeyAttribute[];
        if (myAttributes.Length == 0) {
            throw new InvalidOperationException("LocalizationKeyAttribute not found on " + item);
        }

        // Only the first attribute found is used.
        if (!headshot) {
            return myAttributes[0].LocalizationKey;
        }

        return myAttributes[0].HeadshotLocalizationKey;
    }
}
