/*
 * Holds the progress dialog's bindable state: title, message, status-bar text and cancel-button
 * enablement. Each setter raises a change notification only when the value differs, and Title
 * reads as empty rather than null.
 */
using Zaldaren;

namespace Zaldaren.Wpf.View
{
    class IndeterminateProgressViewModel : NotifyPropertyChangedSource
    {
        /// <summary>
        /// Cancel starts enabled until the dialog sets it from the reporter.
        /// </summary>
        bool isCancelEnabled = true;
        string title;
        string text;
        string statusBarText;

        public string Title
        {
            get => title ?? string.Empty;
            set
            {
                // String equality is by value, so assigning the same text again raises no
                // notification.
                if (value == title) return;
                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public string Text
        {
            get => text;
            set
            {
                if (value == text) return;
                text = value;
                NotifyPropertyChanged(nameof(Text));
            }
        }

        public string StatusBarText
        {
            get => statusBarText;
            set
            {
                if (value == statusBarText) return;
                statusBarText = value;
                NotifyPropertyChanged(nameof(StatusBarText));
            }
        }

        public bool IsCancelEnabled
        {
            get => isCancelEnabled;
            set
            {
                if (value == isCancelEnabled) return;
                isCancelEnabled = value;
                NotifyPropertyChanged(nameof(IsCancelEnabled));
            }
        }
    }
}
