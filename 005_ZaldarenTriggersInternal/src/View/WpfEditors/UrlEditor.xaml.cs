/*
 * Code-behind for a URL editor view: it selects all the text once loaded, so typing replaces it,
 * and on lost focus it calls Commit if the DataContext is the URL view model.
 */
using System.Windows;

namespace Zaldaren.Triggers.Internal.View.WpfEditors
{
    using System.Windows.Controls;

    internal sealed partial class UrlEditor
    {
        public UrlEditor()
        {
            this.InitializeComponent();
            this.Loaded += (_, __) => this.TextBox.SelectAll();
        }

        private void TextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Zaldaren.Triggers.Internal.ViewModel.UrlValueBlockEditorViewModel)?.Commit();
        }
    }
}
