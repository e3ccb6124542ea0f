/*
 * Sets the key of a key-press trigger from the model, adding the extended-key flag for navigation
 * and editing keys. Triggers on any other event have their key cleared to none, and a model
 * without a key leaves the stored key as it was.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class KeyPressTriggerHelper
{
    private const Keys ExtendedKeyFlag = (Keys)0x80000;

    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel)
    {
        if (!string.Equals(trigger.Data.OnStringEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase))
        {
            trigger.Data.OnKeyPressData = Keys.None;
            return;
        }

        if (!triggerModel.KeyPressData.HasValue)
            return;

        trigger.Data.OnKeyPressData = WithExtendedKeyFlag((Keys)triggerModel.KeyPressData.Value);
    }

    /// <summary>
    /// Only the key code part is tested, so modifiers pass through: Up with Shift becomes Up, Shift
    /// and the flag, while a letter key is returned unchanged.
    /// </summary>
    internal static Keys WithExtendedKeyFlag(Keys keys)
    {
        var keyCode = keys & Keys.KeyCode;

        return keyCode switch
        {
            Keys.Up or Keys.Down or Keys.Left or Keys.Right
                or Keys.Home or Keys.End or Keys.PageUp or Keys.PageDown
                or Keys.Insert or Keys.Delete => keys | ExtendedKeyFlag,
            _ => keys
        };
    }
}
