/*
 * Bindable state for the progress dialog: title, message text, cancel availability, progress value
 * and maximum, and whether the bar is indeterminate. Each setter ignores a value equal to the
 * current one and otherwise raises a change notification under the property's name.
 */
using System.Windows;

namespace Zaldaren.Wpf.View
{
    internal class DeterminateProgressViewModel : NotifyPropertyChangedSource
    {
        private string title = string.Empty;
        private string text = string.Empty;
        /// <summary>
        /// Starts with cancel enabled, an indeterminate bar and a maximum of 100, which is the
        /// state shown before any progress report.
        /// </summary>
        private bool isCancelEnabled = true;
        private int progressValue;
        private int progressMaximum = 100;
        private bool isIndeterminate = true;

        public string Title
        {
            get => title;
            set
            {
                // String equality compares contents, so setting the same text again raises no
                // notification.
                if (value == title) return;
                title = value;
                // The name passed must match the property name exactly, or bindings will not
                // refresh.
                NotifyPropertyChanged("Title");
            }
        }
        public string Text
        {
            get => text;
            set
            {
                if (value == text) return;
                text = value;
                NotifyPropertyChanged("Text");
            }
        }
        public bool IsCancelEnabled
        {
            get => isCancelEnabled;
            set
            {
                if (value == isCancelEnabled) return;
                isCancelEnabled = value;
                NotifyPropertyChanged("IsCancelEnabled");
            }
        }
        
        public int ProgressValue
        {
            get => progressValue;
            set
            {
                if (value == progressValue) return;
                progressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }

        public bool IsIndeterminate
        {
            get => isIndeterminate;
            set
            {
                if (value == isIndeterminate) return;
                isIndeterminate = value;
                NotifyPropertyChanged("IsIndeterminate");
            }
        }

        public int ProgressMaximum
        {
            get => progressMaximum;
            set
            {
                if (value == progressMaximum) return;
                progressMaximum = value;
                NotifyPropertyChanged("ProgressMaximum");
            }
        }
    }
}
