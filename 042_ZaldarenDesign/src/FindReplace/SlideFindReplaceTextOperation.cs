/*
 * Searches one slide's notes as a single-step find/replace operation. MoveNext returns true once,
 * so Find runs at most once per instance. On a match it shows the slide, switches to the notes tab
 * and selects the match in the notes text box.
 */
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    internal sealed class SlideFindReplaceTextOperation : IFindReplaceTextOperation
    {
        private readonly ISlide slide;

        /// <summary>
        /// Counts MoveNext calls: at 0 the test gives true and the count becomes 1, then 1 &lt; 1
        /// gives false.
        /// </summary>
        private int count;

        public SlideFindReplaceTextOperation(ISlide slide)
        {
            this.slide = slide;
        }

        public void Dispose()
        {
        }

        public bool Find(string pattern, RichTextBoxFinds options)
        {
            // An empty note skips the search; here the pattern is not cleaned before the check.
            if (!string.IsNullOrEmpty(this.slide.Note) &&
                FindReplaceTextHelper.Find(TextEditor.GetPlainText(this.slide.Note), pattern, options))
            {
                FindReplaceTextHelper.ShowSlide(this.slide);
                BaseCommand.SlideView.SelectNotesTab();
                var editor = BaseCommand.SlideView.NotesTextBox;
                var range = editor.Control.FindText(pattern, 0, editor.Control.Document.GetTextLength(),
                    (options & RichTextBoxFinds.WholeWord) > 0, (options & RichTextBoxFinds.MatchCase) > 0);
                if (range != null)
                {
                    editor.Control.Control.Focus();
                    range.Select();
                    UI.Ribbon.FormatterContext.TextEditor = editor;
                    return true;
                }
            }

            return false;
        }

        public bool MoveNext()
        {
            return this.count++ < 1;
        }
    }
}
