/*
 * Holds one selectable feedback reason; IsSelected raises change notifications through SetField,
 * which FeedbackViewModel relies on to track the chosen option.
 */
using System.Windows;

namespace Zaldaren.Wpf.Feedback
{
    public sealed class FeedbackOption : NotifyPropertyChangedSource
    {
        private bool isSelected;

        public string Reason { get; init; }

        public string Text { get; init; }

        public string Note { get; init; }

        public bool IsSelected
        {
            get => this.isSelected;
            set => this.SetField(ref this.isSelected, value);
        }

        public bool IsOther { get; init; }
    }
}
