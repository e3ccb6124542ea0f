/*
 * Keeps the observable list of wizard line items for one trigger and rebuilds it from the sections
 * that the trigger's lines produce. Every public refresh first runs all wizard rules, which may
 * change the trigger. It then asks the factory for fresh trigger lines so they reflect that
 * change. Update clears and rebuilds every line, while UpdateConditions and UpdateSection patch
 * the existing sections in place. Update therefore has to run before either of them, because
 * sections is only assigned there.
 */
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

using System.Collections;

internal sealed class CurrentWizardLines : NotifyPropertyChangedSource, IEnumerable<IWizardLineItem>
{
    /// <summary>
    /// Null until the first Update; UpdateConditions, UpdateSection and MoveCondition all read it.
    /// </summary>
    private List<WizardLineSection>? sections;
    private ITriggerLines? triggerLines;
    private readonly ITrigger trigger;
    private readonly TriggerLines.Factory triggerLinesFactory;
    private readonly IEnumerable<ITriggerWizardRule> rules;
    private readonly BlockViewModelFactory blockViewModelFactory;
    private readonly Lazy<LineActionFactory> lineActionFactory;

    public ObservableCollection<IWizardLineItem> Lines { get; }

    internal ITrigger Trigger => this.trigger;

    public CurrentWizardLines(
        ITrigger trigger,
        TriggerLines.Factory triggerLinesFactory,
        IEnumerable<ITriggerWizardRule> rules,
        BlockViewModelFactory blockViewModelFactory,
        Lazy<LineActionFactory> lineActionFactory)
    {
        this.trigger = trigger;
        this.triggerLinesFactory = triggerLinesFactory;
        this.rules = rules;
        this.blockViewModelFactory = blockViewModelFactory;
        this.lineActionFactory = lineActionFactory;
        this.Lines = [];
        // The constructor only applies the rules; Lines stays empty until Update runs.
        this.ApplyRules();
    }

    public void Update()
    {
        this.Lines.Clear();
        this.ApplyRules();

        this.triggerLines = this.triggerLinesFactory(this.trigger, false);
        // Each section gets a callback that builds yet another TriggerLines instance on demand,
        // together with the block factory and the line action factory; the lazy action factory is
        // only resolved when a section invokes that callback.
        this.sections = this.triggerLines.CreateWizardSections(() => (this.blockViewModelFactory, this.lineActionFactory.Value, this.triggerLinesFactory(this.trigger, false)));
        this.sections.ForEach(section => section.Append(this.Lines));
    }

    public void UpdateConditions()
    {
        this.ApplyRules();

        this.triggerLines = this.triggerLinesFactory(this.trigger, false);
        foreach (var conditionsSection in this.sections.OfType<ConditionsWizardLineSection>())
        {
            conditionsSection.Update(this.Lines, 0, 0);
        }
    }

    public void UpdateSection(int lineIndex, int blockIndex)
    {
        this.ApplyRules();

        this.triggerLines = this.triggerLinesFactory(this.trigger, false);

        var editedLine = this.Lines[lineIndex];
        // Only sections that claim the line at lineIndex are updated; lineIndex must lie within
        // Lines or the indexer throws.
        var actionsSections = this.sections.Where(section => section.ShouldUpdate(editedLine));
        foreach (var section in actionsSections)
        {
            section.Update(this.Lines, lineIndex, blockIndex);
        }
    }

    private void MoveCondition(int oldIndex, int newIndex)
    {
        this.sections.OfType<ConditionsWizardLineSection>().First().Move(this.Lines, oldIndex, newIndex);
    }

    private void ApplyRules()
    {
        foreach (var rule in this.rules)
        {
            rule.Apply();
        }
    }

    public IEnumerator<IWizardLineItem> GetEnumerator()
    {
        return this.Lines.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
