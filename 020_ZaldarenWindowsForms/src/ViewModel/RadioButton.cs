/*
 * Holds radio button state and the controls that depend on it. RadioButton follows the CheckBox
 * pattern: flags that raise their events only on a real change, and text fixed at construction.
 * RadioButtonChild makes a dependent control's Enabled read the radio button's Checked, and it
 * re-raises CheckedChanged as EnabledChanged, so a child is usable only while its button is
 * selected. Its three subclasses add a combo box that owns and disposes its items, a folder
 * selector kept in step with an IPublishFolder's default folder, and a plain text box.
 */
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Windows.Forms.ViewModel
{
    /// <summary>
    /// Each setter returns early on an equal value; otherwise it stores the new value and raises
    /// the matching event.
    /// </summary>
    public class RadioButton : IRadioButton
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

        public string Text { get; protected set; }

        private bool enabled;

        private bool @checked;

        public RadioButton(bool enabled, bool @checked, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                // Null, empty or whitespace-only text throws InvalidOperationException.
                throw new InvalidOperationException();
            }

            this.enabled = enabled;
            this.@checked = @checked;
            this.Text = text;
        }

        protected virtual void OnCheckedChanged(EventArgs eventArgs) => this.CheckedChanged?.Invoke(this, eventArgs);

        private void NotifyEnabledChanged() => this.OnEnabledChanged(EventArgs.Empty);

        private void OnEnabledChanged(EventArgs eventArgs) => this.EnabledChanged?.Invoke(this, eventArgs);

        private void NotifyVisibleChanged() => this.OnVisibleChanged(EventArgs.Empty);

        protected virtual void OnVisibleChanged(EventArgs eventArgs) => this.VisibleChanged?.Invoke(this, eventArgs);

        private void NotifyCheckedChanged() => this.OnCheckedChanged(EventArgs.Empty);
    }

    public abstract class RadioButtonChild
    {
        private readonly IRadioButton radioButton;

        public event EventHandler? EnabledChanged;

        /// <summary>
        /// Read-only in practice: the value is the radio button's Checked, and setting it throws
        /// NotSupportedException. To enable the child, check its radio button.
        /// </summary>
        public bool Enabled
        {
            get => this.radioButton.Checked;
            set => throw new NotSupportedException();
        }

        protected RadioButtonChild(IRadioButton radioButton)
        {
            this.radioButton = radioButton;
            // Every CheckedChanged, to true or to false, is raised again as this child's
            // EnabledChanged with the child as sender, so a bound view reads Enabled afresh.
            this.radioButton.CheckedChanged += (_, _) => this.NotifyEnabledChanged();
        }

        private void NotifyEnabledChanged() => this.OnEnabledChange(EventArgs.Empty);

        private void OnEnabledChange(EventArgs eventArgs) => this.EnabledChanged?.Invoke(this, eventArgs);
    }

    public class RadioButtonComboBox : RadioButtonChild, IComboBox, IDisposable
    {
        public event EventHandler? ItemsUpdated;

        public IEnumerable<Metro.IMetroComboBoxItem> Items
        {
            get => this.items;
            // Order matters. The new items are stored and ItemsUpdated is raised before the old
            // items are disposed, so listeners move to the new list first. On the first
            // assignment, from the constructor, the field is still null and nothing is disposed.
            protected set
            {
                IEnumerable<Metro.IMetroComboBoxItem>? old = this.Items;
                this.items = value;
                this.NotifyItemsUpdated();
                if (old == null)
                {
                    return;
                }

                // Only items that implement IDisposable are disposed; the rest are simply dropped.
                foreach (IDisposable metroComboBoxItem in old.OfType<IDisposable>())
                {
                    metroComboBoxItem.Dispose();
                }
            }
        }

        private IEnumerable<Metro.IMetroComboBoxItem> items;

        /// <summary>
        /// Plain auto-property; changing it raises no event.
        /// </summary>
        public Metro.IMetroComboBoxItem? SelectedItem { get; set; }

        public event EventHandler? TextChanged;

        public string? Text
        {
            get => this.text;
            set
            {
                // Uses string equality, so null to null or "a" to "a" raises nothing, while null
                // to "a" raises TextChanged.
                if (this.Text == value)
                {
                    return;
                }

                this.text = value;
                this.NotifyTextChanged();
            }
        }

        private string? text;

        public RadioButtonComboBox(IRadioButton radioButton, IEnumerable<Metro.IMetroComboBoxItem> items)
            : base(radioButton) => this.Items = items;

        /// <summary>
        /// Disposes the current items that implement IDisposable; earlier lists were already
        /// disposed when they were replaced.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (IDisposable metroComboBoxItem in this.Items.OfType<IDisposable>())
            {
                metroComboBoxItem.Dispose();
            }
        }

        private void NotifyItemsUpdated() => this.OnItemsUpdated(EventArgs.Empty);

        private void OnItemsUpdated(EventArgs args) => this.ItemsUpdated?.Invoke(this, args);

        private void NotifyTextChanged() => this.OnTextChanged(EventArgs.Empty);

        private void OnTextChanged(EventArgs eventArgs) => this.TextChanged?.Invoke(this, eventArgs);
    }

    public class RadioButtonFolderSelector : RadioButtonChild, IFolderSelector
    {
        public event EventHandler? VisibleChanged;

        public event EventHandler? TextChanged;

        /// <summary>
        /// The initial value comes from the constructor; unlike the text box child, there is no
        /// default of true.
        /// </summary>
        private bool visible;

        private IPublishFolder publishFolder;

        public RadioButtonFolderSelector(
            IRadioButton radioButton,
            bool visible,
            IPublishFolder publishFolder)
            : base(radioButton)
        {
            this.visible = visible;
            this.publishFolder = publishFolder;
            // The field is set directly, so construction neither writes back to publishFolder nor
            // raises TextChanged.
            this.text = publishFolder.DefaultFolder;
            // When the publish folder's default changes, the new value goes through Text, which
            // writes it back to publishFolder and raises TextChanged for the bound view.
            publishFolder.DefaultFolderChanged += (_, _) => this.Text = this.publishFolder.DefaultFolder;
        }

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

        private string text;

        public string Text
        {
            get => this.text;
            set
            {
                if (this.text == value)
                {
                    return;
                }

                // The field is updated before publishFolder.DefaultFolder is written. If that
                // write raises DefaultFolderChanged again straight away, the handler from the
                // constructor sets Text to the same value and returns at the equality check.
                this.text = value;
                this.publishFolder.DefaultFolder = value;
                this.NotifyTextChanged();
            }
        }

        private void NotifyVisibleChanged() => this.OnVisibleChanged(EventArgs.Empty);

        private void OnVisibleChanged(EventArgs eventArgs) => this.VisibleChanged?.Invoke(this, eventArgs);

        private void NotifyTextChanged() => this.OnTextChanged(EventArgs.Empty);

        private void OnTextChanged(EventArgs eventArgs) => this.TextChanged?.Invoke(this, eventArgs);
    }

    public sealed class RadioButtonTextBox : RadioButtonChild, ITextBox
    {
        public event EventHandler? VisibleChanged;

        public event EventHandler? TextChanged;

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

        private bool visible = true;

        public string Text
        {
            get => this.text;
            set
            {
                if (this.text == value)
                {
                    return;
                }

                this.text = value;
                this.NotifyTextChanged();
            }
        }

        private string text;

        /// <summary>
        /// Text is stored without raising TextChanged; Visible starts true.
        /// </summary>
        public RadioButtonTextBox(IRadioButton radioButton, string text)
            : base(radioButton) => this.text = text;

        private void NotifyVisibleChanged() => this.OnVisibleChanged(EventArgs.Empty);

        private void OnVisibleChanged(EventArgs eventArgs) => this.VisibleChanged?.Invoke(this, eventArgs);

        private void NotifyTextChanged() => this.OnTextChanged(EventArgs.Empty);

        private void OnTextChanged(EventArgs eventArgs) => this.TextChanged?.Invoke(this, eventArgs);
    }
}
