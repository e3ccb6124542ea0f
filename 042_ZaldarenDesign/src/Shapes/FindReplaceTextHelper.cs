/*
 * Supports find and replace over rich text. Find tests plain text for a literal match, and Replace
 * uses it as a quick check before loading the document state into a TextEditor and replacing
 * matches one by one. Replace hands the edited document to a callback before the editor is
 * disposed, and returns how many replacements were made. ShowSlide asks ProjectNavigator to
 * display a slide.
 */
using System;
using Zaldaren.Model.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes;

public static class FindReplaceTextHelper
{
    public static bool Find(string text, string pattern, RichTextBoxFinds options)
    {
        // A null or empty text or pattern never matches.
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
        {
            return false;
        }
        // Escape special regex characters from user input
        pattern = Regex.Escape(pattern);

        // Add flags based on options
        var flags = RegexOptions.Multiline;
        if ((options & RichTextBoxFinds.MatchCase) == 0)
        {
            flags |= RegexOptions.IgnoreCase;
        }
        // The \b boundaries make "cat" match in "a cat sat" but not in "concatenate".
        if ((options & RichTextBoxFinds.WholeWord) != 0)
        {
            // Wrap pattern with word boundaries
            pattern = $@"\b{pattern}\b";
        }

        return Regex.IsMatch(text, pattern, flags);
    }

    public static int Replace(string documentState, string plainText, string pattern, string replacement, RichTextBoxFinds options, Action<ITextDocument> onCompleteAction)
    {
        int replaceCount = 0;

        // When the plain text has no match, the editor is never created and 0 is returned.
        if (!Find(plainText,  pattern,  options))
        {
            return replaceCount;
        }

        using (var desktopControl = new TextEditor())
        {
            desktopControl.LoadRtfOrState(documentState);
            bool find;
            do
            {
                var desktopIndex = desktopControl.Control.Document.Selection.Start +
                                   desktopControl.Control.Document.Selection.Length;


                // The unescaped pattern is passed here, because Find escaped only its own copy.
                var range = desktopControl.Control.FindText(pattern, desktopIndex,
                    desktopControl.Control.Document.Text.Length,
                    options.HasFlag(RichTextBoxFinds.WholeWord),
                    options.HasFlag(RichTextBoxFinds.MatchCase));

                // The loop ends when no range comes back or the match starts before the search
                // point.
                find = range != null && range.Start > -1 && range.Start >= desktopIndex;

                if (find)
                {
                    range.Select();
                    desktopControl.Control.Document.Selection.Text = replacement;
                    replaceCount++;
                }
            } while (find);


            // Runs even when the loop replaced nothing, as long as the plain-text check found a
            // match.
            onCompleteAction(desktopControl.Control.Document);
        }

        return replaceCount;
    }

    public static void ShowSlide(ISlideBase slide)
    {
        ProjectNavigator.ShowSlide(slide, true, false);
    }

    
}
