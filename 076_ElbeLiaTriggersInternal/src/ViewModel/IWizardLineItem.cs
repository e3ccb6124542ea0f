/*
 * One wizard line with a title, a subtitle and an ObservableCollection of line view models, so
 * bound views see lines added or removed. Flags mark it as a header, create line, optional line,
 * else line or footer; only the else and footer flags can be set.
 */
using System.ComponentModel;
using Zaldaren.Design.Triggers;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface IWizardLineItem : INotifyPropertyChanged
    {
        string Title { get; }
        string Subtitle { get; }
        bool IsHeader { get; }
        bool IsCreateLine { get; }
        bool IsOptional { get; }
        bool IsElseLine { get; set; }
        bool UseHighlight { get; }
        System.Windows.Visibility TitleVisibility { get; }
        bool IsFooter { get; set; }

        ObservableCollection<ILineItemViewModel> Lines { get; }
    }
}
