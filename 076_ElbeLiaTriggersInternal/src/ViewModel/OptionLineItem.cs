/*
 * Header wizard line titled with the Options resource. It holds one OptionLineItemViewModel that
 * renders the given line as a checkbox bound to the boolean option unit. All flags are fixed
 * except IsElseLine and IsFooter, which the placing section can set.
 */
using System.Windows;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class OptionLineItem : global::NotifyPropertyChangedSource, IWizardLineItem
{
    public OptionLineItem(ITrigger trigger, ITriggerUnit<bool> optionUnit, ILineItem line, BlockViewModelFactory blockViewModelFactory, bool titleVisible = true)
    {
        // Hidden rather than Collapsed keeps the title's layout space when the title is not shown.
        TitleVisibility = titleVisible ? Visibility.Visible : Visibility.Hidden;
        // Built once with exactly one entry; nothing in this class adds or removes lines later.
        Lines = new ObservableCollection<ILineItemViewModel>
                {
                    new OptionLineItemViewModel(trigger, optionUnit, line, blockViewModelFactory)
                };
    }

    #region Implementation of IWizardLineItem

    /// <inheritdoc />
    public string Title => Zaldaren.Resources.Properties.Resources.Options;

    /// <inheritdoc />
    public string Subtitle { get; } = System.String.Empty;

    /// <inheritdoc />
    public bool IsHeader => true;

    /// <inheritdoc />
    public bool IsCreateLine => false;

    /// <inheritdoc />
    public bool IsOptional => false;

    /// <inheritdoc />
    public bool IsElseLine { get; set; }

    /// <inheritdoc />
    public bool UseHighlight => false;

    /// <inheritdoc />
    public Visibility TitleVisibility { get; }

    /// <inheritdoc />
    public bool IsFooter { get; set; }

    /// <inheritdoc />
    public ObservableCollection<ILineItemViewModel> Lines { get; }

    #endregion Implementation of IWizardLineItem
}
