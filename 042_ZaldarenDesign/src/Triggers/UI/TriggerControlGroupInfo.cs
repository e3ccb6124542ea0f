/*
 * Turns a TriggerControlGroup value into its localized heading text, used when a header row has no
 * name of its own.
 */
using System;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Triggers.UI;

using Zaldaren.Design.Properties;

internal static class TriggerControlGroupInfo
{
    public static string GetDescription(this TriggerControlGroup triggerControlGroup)
    {
        switch (triggerControlGroup)
        {
            case TriggerControlGroup.None:
                // None is taken from the shared resource library by full name; the other cases use
                // the unqualified Resources found first through the using inside the namespace.
                return Zaldaren.Resources.Properties.Resources.None;
            case TriggerControlGroup.OnSlide:
                return Resources.SlideTriggers;
            case TriggerControlGroup.OnLayer:
                return Resources.LayerTriggers;
            case TriggerControlGroup.OnShape:
                return Resources.ObjectTriggers;
            case TriggerControlGroup.OnPlayerFrame:
                return Resources.PlayerTriggers;
        }

        // Any value outside the five listed cases throws.
        throw new ArgumentOutOfRangeException("triggerControlGroup");
    }
}
