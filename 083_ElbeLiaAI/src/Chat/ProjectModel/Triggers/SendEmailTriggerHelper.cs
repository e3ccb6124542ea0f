/*
 * Writes the e-mail address of a send-email trigger from the model, resetting it to the default
 * for other actions and keeping it when the model gives none.
 */
using Action = Zaldaren.Design.Triggers.Action;
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class SendEmailTriggerHelper
{
    private const string MailtoPrefix = "mailto:";

    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel)
    {
        if (trigger.Data.Action != Action.sendEmail)
        {
            trigger.Data.Email = TriggerDefaults.Other.Email;
            return;
        }

        if (string.IsNullOrEmpty(triggerModel.Email))
            return;

        var address = triggerModel.Email;
        // A leading mailto: prefix in any letter case is stripped, so only the address part is
        // stored.
        if (address.StartsWith(MailtoPrefix, StringComparison.OrdinalIgnoreCase))
            address = address[MailtoPrefix.Length..];

        trigger.Data.Email = address;
    }
}
