/*
 * Shows the trigger-name lines at the top of the shared wizard line list, but only while the
 * trigger supports a trigger name. ShouldUpdate caches the last seen SupportsTriggerName, so a
 * flip in either direction forces a refresh even if the base would skip it. Update first removes
 * the lines this section added before, using the inherited lines field. When the name is
 * supported, it then generates fresh lines and puts them at the front. Append does nothing while
 * the name is unsupported.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class NameWizardLineSection : WizardLineSection
{
    private readonly System.Func<List<IWizardLineItem>> lineGenerator;
    private readonly ITrigger trigger;
    private bool lastSupportsTriggerName;

    public NameWizardLineSection(ITrigger trigger, System.Func<List<IWizardLineItem>> lineGenerator) : base(lineGenerator)
    {
        this.trigger = trigger;
        this.lineGenerator = lineGenerator;

        lastSupportsTriggerName = trigger.SupportsTriggerName;
    }

    public override bool ShouldUpdate(IWizardLineItem modifiedLineItem)
    {
        // Read before the cache is overwritten. This makes ShouldUpdate stateful: a flag change
        // reports true once, and the next call returns false unless the base says otherwise.
        var supportsTriggerNameChanged = lastSupportsTriggerName != trigger.SupportsTriggerName;
        lastSupportsTriggerName = trigger.SupportsTriggerName;
        return supportsTriggerNameChanged || base.ShouldUpdate(modifiedLineItem);
    }

    public override void Update(IList<IWizardLineItem> sourceLines, int lineIndex, int blockIndex)
    {
        // Iterate a snapshot, because removing from sourceLines while enumerating it would throw.
        var copyOfLines = sourceLines.ToList().AsReadOnly();

        //First remove all our old lines from the source list
        foreach (var lineItem in copyOfLines)
        {
            if (lines.Contains(lineItem)) sourceLines.Remove(lineItem);
        }

        if (!trigger.SupportsTriggerName)
        {
            //Do not insert any lines as the trigger does not support it
            return;
        }

        var newLines = lineGenerator();
        // Reversing and then inserting each item at index 0 keeps the generated order. For
        // example, [A,B] becomes [B,A]; inserting B and then A gives [A,B,...].
        newLines.Reverse();
        foreach (var line in newLines)
        {
            sourceLines.Insert(0, line);
        }

        // Holds the list that was reversed in place. This file's removal pass checks only
        // membership, so the order does not matter there.
        lines = newLines;
    }

    public override void Append(IList<IWizardLineItem> sourceLines)
    {
        if (!trigger.SupportsTriggerName)
        {
            return;
        }

        base.Append(sourceLines);
    }
}
