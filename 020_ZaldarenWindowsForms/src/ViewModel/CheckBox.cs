/*
 * Holds the state of a check box for a view to bind to: enabled, checked and visible flags plus
 * fixed text. Each setter stores the value and raises its event only when the value differs, so
 * assigning the current value back raises nothing.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public class CheckBox : ICheckBox
    {
        public event EventHandler? EnabledChanged;

        public event EventHandler? CheckedChanged;

        public event EventHandler? VisibleChanged;

        public bool Visible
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

        /// <summary>
        /// Starts visible; enabled and checked come from the constructor.
        /// </summary>
        private bool visible = true;

        public bool Enabled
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

        public bool Checked
        {
            get => this.@checked;
            set
            {
                if (this.@checked == value)
                {
                    return;
                }

                this.@checked = value;
                this.NotifyCheckedChanged();
            }
        }

        /// <summary>
        /// Set only in the constructor or by subclasses; no event reports changes to it.
        /// </summary>
        public string Text { get; protected set; }

        private bool enabled;

        private bool @checked;

        public CheckBox(bool enabled, bool @checked, string text)
        {
            // Null, empty or whitespace-only text throws InvalidOperationException before any
            // field is set.
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new InvalidOperationException();
            }

            // Fields are written directly, so construction raises no events.
            this.enabled = enabled;
            this.@checked = @checked;
            this.Text = text;
        }

        /// <summary>
        /// The checked and visible hooks are protected virtual so subclasses can override them; the
        /// enabled hook is private.
        /// </summary>
        protected virtual void OnCheckedChanged(EventArgs eventArgs) => this.CheckedChanged?.Invoke(this, eventArgs);

        private void NotifyEnabledChanged() => this.OnEnabledChanged(EventArgs.Empty);

        private void OnEnabledChanged(EventArgs eventArgs) => this.EnabledChanged?.Invoke(this, eventArgs);

        private void NotifyVisibleChanged() => this.OnVisibleChanged(EventArgs.Empty);

        protected virtual void OnVisibleChanged(EventArgs eventArgs) => this.VisibleChanged?.Invoke(this, eventArgs);

        private void NotifyCheckedChanged() => this.OnCheckedChanged(EventArgs.Empty);
    }
}
