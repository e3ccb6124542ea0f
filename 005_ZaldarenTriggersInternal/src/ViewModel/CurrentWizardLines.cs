/*
 * Keeps the wizard's line list for one trigger current. Update applies the wizard rules, rebuilds
 * the lines through the trigger-lines factory, and watches the committed events of every editable
 * block in them. A commit sets the wizard-state flags and calls Update again, so the lines are
 * rebuilt after every edit. The constructor only applies the rules: lines exist only after the
 * first Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Wpf;
using System.Collections.ObjectModel;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class CurrentWizardLines : IEnumerable<IWizardLineItem>
    {
        private readonly ISubject<Unit> whenUpdatedSubject;
        /// <summary>
        /// Empty until the first Update. Enumerating this object reads this field, not the Lines
        /// collection.
        /// </summary>
        private IEnumerable<IWizardLineItem> currentLines;
        private List<EditableBlockViewModel> editableBlockViewModels;
        private IDisposable whenCommittedSubscription;
        private readonly ITrigger trigger;
        private readonly WizardState wizardState;
        private readonly TriggerLines.FactoryWithBehavior triggerLinesFactory;
        private readonly IEnumerable<ITriggerWizardRule> rules;


        public ObservableCollection<IWizardLineItem> Lines { get; }

        public IObservable<Unit> WhenUpdated => whenUpdatedSubject;


        public CurrentWizardLines(ITrigger trigger, WizardState wizardState, TriggerLines.FactoryWithBehavior triggerLinesFactory, IEnumerable<ITriggerWizardRule> rules)
        {
            this.trigger = trigger;
            this.wizardState = wizardState;
            this.triggerLinesFactory = triggerLinesFactory;
            this.rules = rules;
            Lines = new ObservableCollection<IWizardLineItem>();
            editableBlockViewModels = new List<EditableBlockViewModel>();
            currentLines = new List<IWizardLineItem>();

            whenUpdatedSubject = new Subject<Unit>();

            // Rules run here once before any lines exist, and again at the start of every Update.
            ApplyRules();
        }

        public void Update()
        {
            Lines.Clear();

            // The old blocks' subscription is dropped before new lines are built, so blocks from
            // the discarded lines can no longer trigger updates.
            DisposeSubscriptions();

            // Rules run before the lines are built, because they can change the trigger, such as
            // adding a condition, and the new lines must show that.
            ApplyRules();

            CreateLines();

            SubscribeObservables();

            Lines.AddRange(currentLines);
            
            // Fires only after Lines holds the new rows.
            whenUpdatedSubject.OnNext(Unit.Default);
        }

        private void ApplyRules()
        {
            rules.ForEach(observer => observer.Apply());
        }

        private void DisposeSubscriptions()
        {
            whenCommittedSubscription?.Dispose();
        }

        private void CreateLines()
        {
            // Update is passed in as the modification callback, so line actions such as removing a
            // condition also rebuild the list.
            currentLines = triggerLinesFactory(trigger, Grouping.SourceObjectEvent, new NoOpModificationBehavior())
                .CreateWizardLines(wizardState, Update);

            editableBlockViewModels = currentLines
                .SelectMany(line => line.Lines)
                .SelectMany(line => line.Blocks)
                .OfType<EditableBlockViewModel>()
                .ToList();
        }

        private void SubscribeObservables()
        {
            whenCommittedSubscription = editableBlockViewModels
                .Select(model => model.WhenCommitted)
                .Merge()
                .Subscribe(block =>
                {
                    // A committed event or action block records that the wizard now has one before
                    // the rebuild.
                    if (block is EventBlock)
                        wizardState.HasEvent = true;

                    if (block is ActionBlock)
                        wizardState.HasAction = true;

                    Update();
                });
        }

        public IEnumerator<IWizardLineItem> GetEnumerator()
        {
            return currentLines.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
