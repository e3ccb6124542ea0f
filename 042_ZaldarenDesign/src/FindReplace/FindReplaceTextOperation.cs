/*
 * Walks a sequence of find/replace text targets and, for the current one, finds a pattern and
 * shows it selected in the slide view's in-place editor. Callers must call MoveNext before Find,
 * because Find reads the enumerator's Current. Dispose releases the enumerator made from the
 * targets.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    internal class FindReplaceTextOperation : IFindReplaceTextOperation
    {
        private readonly IEnumerator<IFindReplaceTextTarget> enumerator;

        public FindReplaceTextOperation(IEnumerable<IFindReplaceTextTarget> targets)
        {
            this.enumerator = targets.GetEnumerator();
        }

        public void Dispose()
        {
            this.enumerator.Dispose();
        }
        
        public bool Find(string pattern, RichTextBoxFinds options)
        {
            var target = this.enumerator.Current;
            // A check on cleaned copies of the target text and the pattern runs first; the editor
            // search below uses the raw pattern.
            if (FindReplaceTextHelper.Find(TextPane.CleanTextForFind(target.PlainText), TextPane.CleanTextForFind(pattern), options))
            {
                var editor = Commands.BaseCommand.SlideView.InplaceEditor;
                if (editor != null)
                {
                    target.Select();
                    // Select opens the target in the in-place editor, then the whole document,
                    // from 0 to its text length, is searched with the two option bits turned into
                    // booleans.
                    var range = editor.Control.FindText(pattern, 0, editor.Control.Document.GetTextLength(), (options & RichTextBoxFinds.WholeWord) > 0, (options & RichTextBoxFinds.MatchCase) > 0);
                    if (range != null)
                    {
                        range.Select();
                        UI.Ribbon.FormatterContext.TextEditor = editor;
                        editor.Control.Control.Visible = true;
                        editor.Control.Control.BringToFront();
                        return true;
                    }
                }
            }

            return false;
        }

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }
    }
}
