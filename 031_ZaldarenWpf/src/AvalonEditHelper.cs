/*
 * Recolors the named colors of an AvalonEdit editor's current highlighting definition using the
 * Metro theme's syntax colors. It also sets the editor's text color and code font and turns
 * hyperlinks off. The definition must already contain the JavaScript color names used here,
 * because each lookup's result is dereferenced directly.
 */
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;

namespace Zaldaren.Wpf
{
    public static class AvalonEditHelper
    {
        public static void InitializeForJavaScript(TextEditor textEditor)
        {
            IHighlightingDefinition highlighting = textEditor.SyntaxHighlighting;
            // The value color covers literals (digits, strings, characters, regexes, JavaScript
            // literals), the event color covers keywords, intrinsics and global functions, and the
            // variable color is used for comments.
            var highlightingBrush = new SimpleHighlightingBrush(((Zaldaren.Windows.Forms.Metro.ISyntaxColors)Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable).SyntaxValueColor.ToWpfColor());
            var keywordBrush = new SimpleHighlightingBrush(((Zaldaren.Windows.Forms.Metro.ISyntaxColors)Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable).SyntaxEventColor.ToWpfColor());

            highlighting.GetNamedColor("Digits").Foreground = highlightingBrush;
            highlighting.GetNamedColor("Comment").Foreground = new SimpleHighlightingBrush(((Zaldaren.Windows.Forms.Metro.ISyntaxColors)Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable).SyntaxVariableColor.ToWpfColor());
            highlighting.GetNamedColor("String").Foreground = highlightingBrush;
            highlighting.GetNamedColor("Character").Foreground = highlightingBrush;
            highlighting.GetNamedColor("Regex").Foreground = highlightingBrush;
            highlighting.GetNamedColor("JavaScriptKeyWords").Foreground = keywordBrush;
            highlighting.GetNamedColor("JavaScriptIntrinsics").Foreground = keywordBrush;
            highlighting.GetNamedColor("JavaScriptLiterals").Foreground = highlightingBrush;
            highlighting.GetNamedColor("JavaScriptGlobalFunctions").Foreground = keywordBrush;

            textEditor.Foreground = Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();
            textEditor.Options.EnableHyperlinks = false;
            textEditor.FontFamily = StorylineFonts.CodeEditorFontFamily;
        }
    }
}
