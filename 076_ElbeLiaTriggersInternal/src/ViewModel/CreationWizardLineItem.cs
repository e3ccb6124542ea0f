/*
 * Wizard line that offers a create action. It holds exactly one CreationLineItemViewModel wrapping
 * the view model built from createText and createBlock. It is always a create line without
 * highlight; Subtitle, IsOptional and TitleVisibility are virtual so subclasses can change them.
 */
using System.Windows;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class CreationWizardLineItem : NotifyPropertyChangedSource, IWizardLineItem
{
    public string Title { get; }

    public virtual string Subtitle { get; } = string.Empty;

    public bool IsHeader { get; }

    public bool IsCreateLine => true;

    public virtual bool IsOptional => false;

    public bool IsElseLine { get; set; }

    public bool UseHighlight => false;

    public virtual Visibility TitleVisibility => Visibility.Visible;

    public bool IsFooter { get; set; }

    public ObservableCollection<ILineItemViewModel> Lines { get; }
    
    public CreationWizardLineItem(string title, string createText, bool isHeader, int indentationLevel, IEditableBlock createBlock, BlockViewModelFactory blockViewModelFactory)
    {
        Title = title;
        IsHeader = isHeader;
        // The indentation passed here is reduced by one inside CreationLineItemViewModel.
        var wizardLines = new ObservableCollection<ILineItemViewModel>
        {
            new CreationLineItemViewModel(
                blockViewModelFactory.CreateLineCreateViewModel(
                    createText,
                    createBlock),
                indentationLevel)
        };
        Lines = wizardLines;
    }
}
