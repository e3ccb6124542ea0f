/*
 * Reports Enabled as true whenever the watched selection is non-empty, and checks again on each
 * selection update.
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class Enableable<T> : IEnableable
    {
        public bool Enabled { get; private set; }

        public event EventHandler EnabledChanged;

        public Enableable(ISelection<T> selection)
        {
            selection.Updated += (sender, args) => UpdateEnabled(selection);
            // Enabled starts false, so a non-empty selection raises EnabledChanged inside the
            // constructor, before anyone can subscribe.
            UpdateEnabled(selection);
        }

        private void UpdateEnabled(ISelection<T> selection)
        {
            // If Enabled already differs from IsEmpty, it is correct and no event fires; for
            // example, Enabled false with an empty selection returns here.
            if (Enabled != selection.IsEmpty)
            {
                return;
            }

            Enabled = !selection.IsEmpty;
            NotifyEnabledChanged();
        }

        private void NotifyEnabledChanged()
        {
            OnEnabledChanged(EventArgs.Empty);
        }

        private void OnEnabledChanged(EventArgs args)
        {
            this.EnabledChanged?.Invoke(this, args);
        }
    }
}
