/*
 * Previews font changes on a text editor's current selection and undoes them by restoring a saved
 * snapshot. The basic constructor saves the editor state before any change is made. Each
 * specialised constructor then pauses the editor's undo/redo history, changes the selection's font
 * or paragraph style, and restarts the history so the preview is not recorded. Revert restores the
 * snapshot taken at construction.
 */
using System.Windows.Media;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Undo;
using Color = System.Drawing.Color;

namespace Zaldaren.Design.UI.Ribbon
{
    public sealed class FontLivePreviewOperation : RibbonLivePreviewOperation
    {

        readonly object saveState;
        readonly ITextEditor textEditor;

        public FontLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor)
            : base(e)
        {
            this.textEditor = textEditor;
            // The snapshot must be taken before the chained constructors modify the selection,
            // because Revert restores exactly this state.
            saveState = this.textEditor.Save();
        }

        public FontLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor, string fontName)
            : this(e, textEditor)
        {
            this.textEditor.Control.PauseUndoRedoHistory();
            // When the editor belongs to a shape, the font name is mapped through that shape, and
            // the cast requires the shape to implement ITextFontMapper. Without a shape, the name
            // is used unchanged.
            fontName = textEditor.Shape == null ? fontName : ((ITextFontMapper)textEditor.Shape).MapFontNameToPlaceholder(fontName);
            this.textEditor.Control.Document.Selection.Font.Name = fontName;
            this.textEditor.Control.RestartUndoRedoHistory();
        }

        public FontLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor, float fontSize)
            : this(e, textEditor)
        {
            this.textEditor.Control.PauseUndoRedoHistory();
            this.textEditor.Control.Document.Selection.Font.Size = fontSize;
            this.textEditor.Control.RestartUndoRedoHistory();
        }

        public FontLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor, ThemeColor color, string context)
            : this(e, textEditor)
        {
            // The theme color is resolved against the project's drawing theme before it is
            // converted to a text color.
            var themeColor = color.ToColor(ProjectProvider.DrawingTheme);


            this.textEditor.Control.PauseUndoRedoHistory();
            // The context string selects the foreground or highlight color; any other context
            // changes nothing, though the history is still paused and restarted.
            if (context == FormatterContext.ColorContextFontColor)
            {
                this.textEditor.Control.Document.Selection.Font.ForeColor = (TextColor)themeColor;
            }
            else if (context == FormatterContext.ColorContextFontHighlight)
            {
                this.textEditor.Control.Document.Selection.Font.BackColor = (TextColor)themeColor;
            }
            this.textEditor.Control.RestartUndoRedoHistory();
        }

        public FontLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor, ITextStyleRef textStyleRef)
            : this(e, textEditor)
        {
            this.textEditor.Control.PauseUndoRedoHistory();
            var selection = this.textEditor.Control.Document.Selection;
            // Reset all the character styles on the block.
            selection.Paragraph.ResetStylesOnBlock();
            // The paragraph style is applied only after the reset, so characters on the block no
            // longer keep their earlier styles.
            selection.Paragraph.Style = textStyleRef;
            this.textEditor.Control.RestartUndoRedoHistory();
        }

        protected internal override void Revert()
        {
            textEditor.Restore(saveState);
        }

    }
}
