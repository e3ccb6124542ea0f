/*
 * Extends the text box view model with placeholder text, null by default, which raises
 * PlaceholderTextChanged only when a different value is assigned, compared by string equality.
 * Text, enabled and visible come from TextBox.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel
{
    public class SearchTextBox : TextBox, ISearchTextBox
    {
        public event EventHandler? PlaceholderTextChanged;

        public string? PlaceholderText
        {
            get => this.placeholderText;
            set
            {
                if (this.placeholderText == value)
                {
                    return;
                }

                this.placeholderText = value;
                this.NotifyPlaceholderTextChanged();
            }
        }

        private string? placeholderText;

        protected virtual void OnPlaceholderTextChanged(EventArgs eventArgs) => this.PlaceholderTextChanged?.Invoke(this, eventArgs);

        private void NotifyPlaceholderTextChanged() => this.OnPlaceholderTextChanged(EventArgs.Empty);
    }
}
