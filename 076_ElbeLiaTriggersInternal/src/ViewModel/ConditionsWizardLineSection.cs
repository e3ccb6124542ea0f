/*
 * Keeps the conditions part of the wizard's flat line list in step with the trigger's legacy
 * condition list. Update regenerates else lines when an else line changed. It rebuilds the whole
 * section when conditions appear where only a creation line was shown. Otherwise it compares
 * displayed conditions with the trigger's to add or drop view models, or rebuilds the single
 * condition line that holds the edited block. Move reorders both the legacy list and the view
 * models. Move callbacks are wired whenever a new ConditionWizardLineItem enters the list, and
 * else lines are regenerated after structural changes so they stay after the conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Wpf.View;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionsWizardLineSection : WizardLineSection
{
    private readonly ITrigger trigger;
    private readonly Func<List<IWizardLineItem>> lineGenerator;
    private readonly Func<IConditionItem, ConditionLineItemViewModel> conditionLineGenerator;

    public ConditionsWizardLineSection(ITrigger trigger, Func<List<IWizardLineItem>> lineGenerator,
        Func<IConditionItem, ConditionLineItemViewModel> conditionLineGenerator) : base(lineGenerator)
    {
        this.trigger = trigger;
        this.lineGenerator = lineGenerator;
        this.conditionLineGenerator = conditionLineGenerator;
    }

    public override void Append(IList<IWizardLineItem> sourceLines)
    {
        base.Append(sourceLines);
        // Newly appended condition lines need the move callback before drag and drop can work.
        SetConditionMovedCallback(sourceLines);
    }

    public override bool ShouldUpdate(IWizardLineItem modifiedLineItem)
    {
        return true;
    }

    public override void Update(IList<IWizardLineItem> sourceLines, int lineIndex, int blockIndex)
    {
        if (sourceLines[lineIndex].IsElseLine)
        {
            // An edit on an else line only needs the else lines rebuilt.
            UpdateElseLine(sourceLines);
            return;
        }

        var conditionLine = sourceLines.FirstOrDefault(line => line is ConditionWizardLineItem or ConditionCreationWizardLineItem);
        // Position of the condition or creation line; regenerated lines are inserted here.
        lineIndex = sourceLines.IndexOf(conditionLine);

        var conditionWizardLineItem = lines.OfType<ConditionWizardLineItem>().FirstOrDefault();

        // No ConditionWizardLineItem among the section's lines means only the creation line is
        // shown.
        if (conditionWizardLineItem == null)
        {
            var conditionsAreVisible = trigger.LegacyTrigger.Conditions.Any();

            if (!conditionsAreVisible)
                return;

            // The single creation line is replaced by the full generated set.
            sourceLines.RemoveAt(lineIndex);

            lines = this.lineGenerator.Invoke();
            
            // Inserting in reverse at one index keeps the original order: A, B, C go in as C, then
            // B before it, then A, giving A, B, C.
            foreach (var reversedLine in Enumerable.Reverse(lines))
                sourceLines.Insert(lineIndex, reversedLine);

            SetConditionMovedCallback(sourceLines);

            return;
        }

        // Snapshot of the legacy items currently on screen, compared below against the trigger's
        // lists.
        var displayedConditions = conditionWizardLineItem.Lines.OfType<ConditionLineItemViewModel>().Select(item => item.ConditionItem.Condition.LegacyConditionItem).ToArray();

        // Short-circuit order matters: if Append added lines, Remove is not run in this call. An
        // empty display also counts as a structural change.
        if (Append(displayedConditions) || Remove(displayedConditions) || (displayedConditions.Length == 0))
        {
            UpdateElseLine(sourceLines);
            return;
        }

        // Otherwise the change was an edit inside one condition, located from the editable block
        // index.
        var (targetLine, targetLineItem) = FindTargetLine(blockIndex, sourceLines);

        if (targetLine == null || targetLineItem == null)
            return;

        // Relies on the view models in Lines being in the same order as trigger.ConditionsList.
        var condition = trigger.ConditionsList.ToArray()[targetLine.Lines.IndexOf(targetLineItem)];
        targetLine.Replace(targetLineItem, conditionLineGenerator.Invoke(condition));

        UpdateElseLine(sourceLines);

        return;

        bool Remove(ITriggerConditionItem[] conditions)
        {
            // Displayed items no longer present in the trigger's ConditionsList.
            var deletedConditions = conditions.Except(trigger.LegacyTrigger.ConditionsList).ToArray();

            if (!deletedConditions.Any())
                return false;

            conditionWizardLineItem.Remove(deletedConditions.ToArray());

            // When the first displayed condition was deleted, the view model now first is
            // regenerated, as Move also does when the first position changes.
            if (deletedConditions.Any(item => ReferenceEquals(item, displayedConditions.First())))
            {
                var replaceItem = conditionWizardLineItem.Lines.OfType<ConditionLineItemViewModel>().FirstOrDefault();

                if (replaceItem != null)
                {
                    conditionWizardLineItem.Replace(replaceItem,
                        conditionLineGenerator.Invoke(replaceItem.ConditionItem.Condition));
                }
            }

            return true;
        }

        bool Append(ITriggerConditionItem[] conditions)
        {
            // Conditions in the trigger that are not yet displayed; their lines are added at the
            // end.
            var addedConditions = trigger.LegacyTrigger.Conditions.Except(displayedConditions).ToArray();

            if (!addedConditions.Any())
                return false;

            foreach (var conditionItem in addedConditions)
                conditionWizardLineItem.Lines.Add(conditionLineGenerator.Invoke(new ConditionItemWrapper(conditionItem)));

            return true;
        }
    }

    public void Move(IEnumerable<IWizardLineItem> sourceLines, int oldIndex, int newIndex)
    {
        var conditionsList = trigger.LegacyTrigger.Conditions;

        // The item is taken from a snapshot before the move, so oldIndex refers to the order
        // before reordering.
        var conditions = conditionsList.ToList();
        conditionsList.MoveTo(conditions[oldIndex], newIndex);

        conditions = conditionsList.ToList();
        // Whatever condition ends up first is forced to And.
        conditions[0].AndOr = TriggerANDOR.And;

        var conditionLine = sourceLines.OfType<ConditionWizardLineItem>().First();

        // The moved view model is replaced by a freshly generated one at the new position.
        var condition = ((ConditionLineItemViewModel)conditionLine.Lines[oldIndex]).ConditionItem.Condition;
        conditionLine.Lines.RemoveAt(oldIndex);
        conditionLine.Lines.Insert(newIndex, conditionLineGenerator.Invoke(condition));

        var oldIndexIsZero = oldIndex == 0;
        var newIndexIsZero = newIndex == 0;

        // The neighbour that changes first position is rebuilt too. Moving 0 to 2 in A, B, C gives
        // B, C, A and rebuilds B. Moving 2 to 0 gives C, A, B and rebuilds A, now at index 1. Cast
        // throws if Lines holds any other view model type.
        if (oldIndexIsZero)
        {
            var model = conditionLine.Lines.Cast<ConditionLineItemViewModel>().First();
            conditionLine.Replace(model, conditionLineGenerator.Invoke(model.ConditionItem.Condition));
        }
        else if (newIndexIsZero)
        {
            var model = conditionLine.Lines.Cast<ConditionLineItemViewModel>().Skip(1).First();
            conditionLine.Replace(model, conditionLineGenerator.Invoke(model.ConditionItem.Condition));
        }
    }

    private void SetConditionMovedCallback(IList<IWizardLineItem> sourceLines)
    {
        foreach (var item in sourceLines.OfType<ConditionWizardLineItem>()) 
            item.SetConditionMovedAction(tuple => Move(sourceLines, tuple.OldIndex, tuple.NewIndex));
    }

    private void UpdateElseLine(IList<IWizardLineItem> sourceLines)
    {
        var elseLines = sourceLines.Where(line => line.IsElseLine).ToList();

        var elseLinesWereRemoved = elseLines.Any();
        var elseLineIndex = -1;

        if (elseLinesWereRemoved)
        {
            // New else lines go where the first old one was, or at the end when there was none.
            elseLineIndex = sourceLines.IndexOf(elseLines.First());
            elseLines.ForEach(line => sourceLines.Remove(line));
        }

        if (elseLineIndex < 0) 
            elseLineIndex = sourceLines.Count;

        // The generator builds every line, but only its else lines are kept. They are inserted in
        // reverse at one index so they keep their order.
        var newElseLines = lineGenerator().Where(line => line.IsElseLine).ToList();
        newElseLines.Reverse();
        newElseLines.ForEach(newElseLine => sourceLines.Insert(elseLineIndex, newElseLine));
    }

    private static (ConditionWizardLineItem WizardLine, ConditionLineItemViewModel LineItem) FindTargetLine(int blockIndex, IEnumerable<IWizardLineItem> sourceLines)
    {
        // blockIndex counts editable blocks across all condition lines from zero. With lines
        // holding 3 and 2 editable blocks, index 4 passes the first total of 3 and falls within
        // the second total of 5, selecting the second line.
        var previousBlockCount = 0;
        // Throws when no ConditionWizardLineItem exists; an index beyond all editable blocks
        // returns (null, null).
        var targetLine = sourceLines.OfType<ConditionWizardLineItem>().FirstOrDefault() ?? throw new InvalidOperationException();

        foreach (var item in targetLine.Lines)
        {
            previousBlockCount += item.Blocks.OfType<EditableBlockViewModel>().Count();

            if (blockIndex < previousBlockCount)
                return (targetLine, item as ConditionLineItemViewModel);
        }

        return (null, null);
    }
}
