/*
 * Builds the display lines for one trigger, tied to its trigger group and object group keys. The
 * event, action, option and else lines take an indentation level; the name and condition lines
 * take none.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerLines
    {
        ITriggerGroupKey TriggerGroupKey { get; }
        IObjectGroupKey ObjectGroupKey { get; }
        ITrigger Trigger { get; }

        IReadOnlyList<ILineItem> CreateTriggerName();

        IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel);

        IReadOnlyList<ILineItem> CreateFullAction(int indentationLevel);

        IReadOnlyList<IConditionLineItem> CreateConditions();

        IReadOnlyList<ILineItem> CreateOptions(int indentationLevel);

        IReadOnlyList<ILineItem> CreateElseLines(int indentationLevel);

        /// <summary>
        /// The sections receive a delegate that, each time it is invoked, returns a block
        /// view-model factory, a line action factory and an ITriggerLines as one tuple.
        /// </summary>
        List<WizardLineSection> CreateWizardSections(Func<(BlockViewModelFactory blockViewModelFactory, LineActionFactory lineItemFactory, ITriggerLines triggerLines)> triggerLinesFactory);
    }
}
