/*
 * Wraps one text box as a find/replace target: it exposes the box's edit state, plain text and
 * history, opens the box for inline editing, and writes an edited document back into it.
 */
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.FindReplace
{
    using Zaldaren.Design.Shapes;

    internal class FindReplaceTextTarget : IFindReplaceTextTarget
    {
        private readonly ITextBoxBase textBox;

        #region IFindReplaceTextTarget Members

        public string DocumentState => this.textBox.EditText;

        public IHistoryData HistoryTarget => this.textBox;

        public string PlainText => this.textBox.PlainText;

        /// <summary>
        /// Only boxes that are not disposed, not hidden and have non-empty plain text take part in
        /// a search.
        /// </summary>
        public bool Valid => !  this.textBox.IsDisposed && 
                             ! string.IsNullOrEmpty(this.textBox.PlainText) &&
                             ! this.textBox.Hidden;

        #endregion
    
        public FindReplaceTextTarget(ITextBoxBase textBox)
        {
            this.textBox = textBox;
        }

        public bool Select()
        {
            FindReplaceTextHelper.ShowSlide(this.textBox.Slide);
            this.textBox.SelectOnly(ShapeSelectionReason.InlineEdit);
            // The slide is shown and only this box is selected before the inline edit starts; the
            // slide view's result is returned.
            return BaseCommand.SlideView.InlineEdit(this.CreateEditEventArgs(this.textBox));
        }

        protected virtual EditEventArgs CreateEditEventArgs(IShape shape)
        {
            return new EditEventArgs(shape.Layer, 0, 0, null){ Select = false };
        }

        public void SetText(ITextDocument document)
        {
            // Both the edit state and the plain text are written, so the two stay in step.
            this.textBox.EditText = document.State;
            this.textBox.PlainText = document.Text;
        }
    }
}
