using System.Windows;
namespace Zaldaren.Design.Localization.Internal.UI;

/// <summary>
/// Dialog for selecting .xlf or .xliff file with language selection for import
/// Displays the file name and language selection options
/// </summary>
public partial class ImportTranslationLanguageSelectionDialog : Wpf.View.DialogWindow
{
    /// <summary>
    /// Constructor for ImportTranslationLanguageSelectionDialog.
    /// </summary>
    public ImportTranslationLanguageSelectionDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The cast assumes the caller set DataContext to an
    /// ImportTranslationLanguageSelectionViewModel before showing the dialog; any other DataContext
    /// throws InvalidCastException.
    /// </summary>
    private void BrowseButton_Click(object sender, RoutedEventArgs e)
    {
        ((ImportTranslationLanguageSelectionViewModel)DataContext).BrowseForFile();
    }
}
