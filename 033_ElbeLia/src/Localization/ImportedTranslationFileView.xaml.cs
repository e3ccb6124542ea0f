/*
 * A WPF user control that re-raises its two UI actions as events for its host. A delete click
 * raises ImportedFileRemoved, and a target-language selection change raises TargetLanguageChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.Localization
{
    public partial class ImportedTranslationFileView : UserControl
    {
        public event EventHandler ImportedFileRemoved;

        public event EventHandler TargetLanguageChanged;

        public ImportedTranslationFileView()
        {
            InitializeComponent();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext is cast with "as", so handlers receive a null item when the context
            // is not an ImportedTranslationFileItem.
            ImportedFileRemoved?.Invoke(this,
                new Zaldaren.Utility.TypedEventArgs<ImportedTranslationFileItem>(DataContext as ImportedTranslationFileItem));
        }

        private void TargetLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TargetLanguageChanged?.Invoke(this, e);
        }

    }
}
