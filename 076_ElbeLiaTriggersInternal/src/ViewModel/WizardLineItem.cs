/*
 * One titled section of the wizard's line list. Each given line is wrapped in a LineItemViewModel
 * together with the actions it offers, and the section is highlighted when any line has an action.
 * The header flag, title visibility and subtitle are fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class WizardLineItem : NotifyPropertyChangedSource, IWizardLineItem
{
    public string Title { get; }

    public bool IsHeader { get; }

    public ObservableCollection<ILineItemViewModel> Lines { get; }

    public string Subtitle { get; } = string.Empty;

    public bool IsCreateLine => false;

    public bool IsOptional => false;

    public bool IsElseLine { get; set; }

    /// <summary>
    /// Evaluated on each read against the current Lines; empty Lines gives false.
    /// </summary>
    public bool UseHighlight => Lines.Any(lineItemViewModel => lineItemViewModel.Actions.Any());

    public Visibility TitleVisibility { get; }

    public bool IsFooter { get; set; }

    public WizardLineItem(string title, bool isHeader, IEnumerable<ILineItem> lines, BlockViewModelFactory blockViewModelFactory, bool isTitleVisible = true, string subTitle = "", IEnumerable<ILineAction> actions = null)
    {
        Title = title;
        IsHeader = isHeader;
        Lines = new ObservableCollection<ILineItemViewModel>();

        IEnumerable<ILineAction> GetActions(ILineItem lineItem)
        {
            // A line's actions are those of its editable blocks, followed by the shared extra
            // actions if given. For example, two editable blocks with one action each plus two
            // extra actions give four actions.
            var lineItemActions = lineItem.Blocks
                .OfType<IEditableBlock>()
                .SelectMany(block => block.Actions);
        
            if (actions != null)
            {
                lineItemActions = lineItemActions.Concat(actions);
            }

            return lineItemActions;
        }

        // The view models are built into an array first and then added in input-line order.
        foreach (var lineViewModel in lines.Select(line => new LineItemViewModel(line, blockViewModelFactory, GetActions(line))).ToArray())
        {
            Lines.Add(lineViewModel);
        }
        TitleVisibility = isTitleVisible ? Visibility.Visible : Visibility.Collapsed;

        Subtitle = subTitle;
    }
}
