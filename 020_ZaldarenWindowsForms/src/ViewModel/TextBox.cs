/*
 * Holds text box state for a view to bind to: visible and enabled flags, both starting true, and
 * text, starting null. Each setter raises its event only when the value actually changes.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public class TextBox : ITextBox
    {
        public event EventHandler? VisibleChanged;

        public event EventHandler? EnabledChanged;

        public event EventHandler? TextChanged;

        public virtual bool Visible
        {
            get => this.visible;
            set
            {
                if (this.visible == value)
                {
                    return;
                }

                this.visible = value;
                this.NotifyVisibleChanged();
            }
        }

        private bool visible = true;

        public virtual bool Enabled
        {
            get => this.enabled;
            set
            {
                if (this.enabled == value)
                {
                    return;
                }

                this.enabled = value;
                this.NotifyEnabledChanged();
            }
        }
        
        private bool enabled = true;

        /// <summary>
        /// The properties and their On hooks are virtual so subclasses can change storage or event
        /// raising; the Notify helpers stay private.
        /// </summary>
        public virtual string Text
        {
            get => this.text;
            set
            {
                // The comparison is ordinal and handles null: null to null counts as no change,
                // while "a" to "A" raises TextChanged.
                if (string.Equals(this.text, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.text = value;
                this.NotifyTextChanged();
            }
        }

        /// <summary>
        /// No constructor assigns it, so Text reads null until it is first set.
        /// </summary>
        private string text;

        protected virtual void OnVisibleChanged(EventArgs eventArgs) => this.VisibleChanged?.Invoke(this, eventArgs);

        protected virtual void OnEnabledChanged(EventArgs eventArgs) => this.EnabledChanged?.Invoke(this, eventArgs);

        protected virtual void OnTextChanged(EventArgs eventArgs) => this.TextChanged?.Invoke(this, eventArgs);

        private void NotifyVisibleChanged() => this.OnVisibleChanged(EventArgs.Empty);
        private void NotifyEnabledChanged() => this.OnEnabledChanged(EventArgs.Empty);

        private void NotifyTextChanged() => this.OnTextChanged(EventArgs.Empty);
    }
}
