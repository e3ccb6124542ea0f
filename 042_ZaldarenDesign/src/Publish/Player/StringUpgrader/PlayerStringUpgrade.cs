/*
 * Replaces a player string with its default value, but only if the string still holds a known old
 * value for the table's language, so strings the user has edited are left alone. Each upgrade
 * holds items, and each item maps a language code to that old value. An optional predicate can
 * turn the whole upgrade off.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player.StringUpgrader;

internal class PlayerStringUpgrade
{
    public PlayerStringUpgrade(int version, Func<bool> isValid = null)
    {
        Version = version;
        IsValid = isValid;
    }

    public int Version { get; }

    public Func<bool> IsValid { get; }

    public List<PlayerStringUpgradeItem> Items { get; set; } = new();

    public void Apply(PlayerStringTable table, Dictionary<string, string> defaultStringValues)
    {
        // A null predicate gives null, and null == false is false, so the upgrade runs; only an
        // explicit false result skips it.
        if (IsValid?.Invoke() == false)
            return;

        foreach (var item in Items)
        {
            var playerString = table.GetPlayerString(item.Key) as PlayerString;
            // Example: for table language "en", the item value "Next" and a current value "Next",
            // the string is reset to its default; a current value "Continue" leaves it unchanged.
            if (playerString != null
                && item.LangCodeToValue.ContainsKey(table.LanguageCode)
                && playerString.Value == item.LangCodeToValue[table.LanguageCode]
                && defaultStringValues.TryGetValue(item.Key, out var defaultValue))
            {
                table.UpdateStringValue(playerString, defaultValue);
            }
        }
    }
}

internal class PlayerStringUpgradeItem
{
    public PlayerStringUpgradeItem(string key)
    {
        Key = key;
    }

    public string Key { get; }

    public Dictionary<string, string> LangCodeToValue { get; set; } = new();
}
