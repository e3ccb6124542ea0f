/*
 * Writes the file or URL target of a jump-to-file-or-URL trigger from the model, and puts the
 * default back when the trigger has any other action.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Internal;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class JumpToFileUrlTriggerHelper
{
    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel)
    {
        if (trigger.Data.Action != Action.jumpToFileUrl)
        {
            trigger.Data.Open = TriggerDefaults.Other.Open;
            return;
        }

        // A null or empty model value keeps the current target; any other value is stored only in
        // the form returned by ValidateFileOrUrl.
        if (string.IsNullOrEmpty(triggerModel.Open))
            return;

        trigger.Data.Open = Zaldaren.Internal.UrlHelper.ValidateFileOrUrl(triggerModel.Open);
    }
}
