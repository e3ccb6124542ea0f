/*
 * Holds the current trigger and raises Updated whenever it changes to a different value. Select
 * wraps a legacy trigger through the factory, passing null for its other two arguments. Clear
 * resets the field directly, so it raises no Updated event.
 */
using System;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class Selection : ISelection
    {
        private ITrigger currentTrigger;

        private readonly TriggerWrapper.Factory triggerWrapperFactory;

        public event EventHandler Updated;

        public ITrigger CurrentTrigger
        {
            get => currentTrigger;
            set
            {
                // Compares with Equals, so assigning the same trigger again raises nothing.
                if (Equals(currentTrigger, value))
                {
                    return;
                }
                currentTrigger = value;
                NotifyUpdated();
            }
        }
        
        public Selection(TriggerWrapper.Factory triggerWrapperFactory)
        {
            this.triggerWrapperFactory = triggerWrapperFactory;
        }

        public void Select(Zaldaren.Design.Triggers.Trigger selectedTrigger)
        {
            CurrentTrigger = triggerWrapperFactory(selectedTrigger, null, null);
        }

        private void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs args)
        {
            Updated?.Invoke(this, args);
        }

        public void Clear()
        {
            currentTrigger = null;
        }
    }
}
