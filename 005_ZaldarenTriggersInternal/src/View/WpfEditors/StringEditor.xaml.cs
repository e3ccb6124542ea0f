/*
 * Code-behind for a string editor view: it selects all the text once loaded, so typing replaces
 * the value, and it commits the string view model when the box loses focus.
 */
namespace Zaldaren.Triggers.Internal.View.WpfEditors
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class StringEditor
    {
        public StringEditor()
        {
            this.InitializeComponent();
            this.Loaded += (sender, args) => this.TextBox.SelectAll();
        }

        private void TextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Zaldaren.Triggers.Internal.ViewModel.StringValueBlockEditorViewModel)?.Commit();
        }
    }
}
