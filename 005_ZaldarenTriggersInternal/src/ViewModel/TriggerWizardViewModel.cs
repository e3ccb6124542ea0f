using System;
using System.Reactive;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Exposes the wizard lines and re-evaluates OK availability each time the lines update.
    /// </summary>
    internal sealed class TriggerWizardViewModel : NotifyPropertyChangedSource, IDisposable
    {
        private readonly CurrentWizardLines currentWizardLines;
        private readonly IDisposable whenUpdatedSubscription;
        private readonly WizardState wizardState;

        public ObservableCollection<IWizardLineItem> Lines
        {
            get { return this.currentWizardLines.Lines; }
        }

        /// <summary>
        /// OK requires both an event and an action.
        /// </summary>
        public bool IsOkEnabled
        {
            get { return this.wizardState.HasEvent && this.wizardState.HasAction; }
        }

        public IObservable<Unit> WhenUpdated
        {
            get { return this.currentWizardLines.WhenUpdated; }
        }

        public TriggerWizardViewModel(CurrentWizardLines currentWizardLines, WizardState wizardState)
        {
            this.currentWizardLines = currentWizardLines;
            this.wizardState = wizardState;

            // Subscribes before calling Update so the first update also raises the IsOkEnabled
            // change.
            this.whenUpdatedSubscription = currentWizardLines.WhenUpdated.Subscribe(_ => this.NotifyPropertyChanged(nameof(this.IsOkEnabled)));
            currentWizardLines.Update();
        }

        public void Dispose()
        {
            if (this.whenUpdatedSubscription != null)
            {
                this.whenUpdatedSubscription.Dispose();
            }
        }
    }
}
