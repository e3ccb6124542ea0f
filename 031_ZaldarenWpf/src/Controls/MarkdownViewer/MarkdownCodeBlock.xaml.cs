/*
 * Shows a code snippet in an AvalonEdit editor with syntax highlighting, a copy-to-clipboard
 * button and keyboard handling that lets focus leave the editor.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// Interaction logic for MarkdownCodeBlock.xaml
    /// </summary>
    public partial class MarkdownCodeBlock : System.Windows.Controls.UserControl
    {
        private const string DefaultLanguage = "JavaScript";

        public string Code
        {
            get => this.TextEditor.Text;
            set => this.TextEditor.Text = value;
        }

        public string SyntaxLanguage
        {
            get => this.TextEditor.SyntaxHighlighting.Name;
            // Looks the language up by highlighting name, ignoring case, and falls back to
            // JavaScript when no definition has that name.
            set => this.TextEditor.SyntaxHighlighting = GetHighlightingDefinition(value) ?? GetHighlightingDefinition(DefaultLanguage);
        }

        public MarkdownCodeBlock()
        {
            this.InitializeComponent();
            AvalonEditHelper.InitializeForJavaScript(this.TextEditor);
        }

        public void ScrollToEnd() => this.TextEditor.ScrollToEnd();

        /// <summary>
        /// Returns null when no registered definition has that name.
        /// </summary>
        private IHighlightingDefinition GetHighlightingDefinition(string language) =>
            HighlightingManager.Instance.HighlightingDefinitions.FirstOrDefault(def => def.Name.Equals(language, StringComparison.OrdinalIgnoreCase));

        private void CopyButton_OnClick(object sender, System.Windows.RoutedEventArgs e) =>
            Zaldaren.Windows.Forms.ClipboardEx.SetText(this.TextEditor.Text);

        private void TextEditor_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Tab move focus out of the editor instead of being handled inside it.
            if (!(sender is ICSharpCode.AvalonEdit.TextEditor editor))
            {
                return;
            }

            // Allow focus to traverse out of the code editor: Tab and Escape move to the next
            // control, and Shift+Tab moves back.
            if ((e.Key == Key.Tab && e.KeyboardDevice.Modifiers != ModifierKeys.Shift) || e.Key == Key.Escape)
            {
                // Any Tab not pressed with Shift alone, including Ctrl+Tab, moves focus forward,
                // as does Escape.
                var traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                editor.MoveFocus(traversalRequest);
                e.Handled = true;
            }

            // Shift+Tab moves focus backward. Marking the preview event handled keeps the editor
            // from seeing the key.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
            {
                var traversalRequest = new TraversalRequest(FocusNavigationDirection.Previous);
                editor.MoveFocus(traversalRequest);
                e.Handled = true;
            }
        }
    }
}
