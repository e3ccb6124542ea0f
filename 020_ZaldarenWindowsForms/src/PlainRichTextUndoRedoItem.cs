/*
 * Holds one undo/redo entry: the action kind, the RTF snapshot for that step, an optional
 * hyperlink id, and the selections before (SelectionStart/Length) and after
 * (EndSelectionStart/Length) the edit. The collection fills in the selections after construction.
 */
using System;

namespace Zaldaren.Windows.Forms
{
    public sealed class PlainRichTextUndoRedoItem
    {
        PlainRichTextUndoRedoActions action;
        string rtf = string.Empty;
        /// <summary>
        /// Guid.Empty marks an entry as not tied to a hyperlink; StartHyperlinkTransaction branches
        /// on it.
        /// </summary>
        Guid hyperlinkid = Guid.Empty;

        public PlainRichTextUndoRedoItem(PlainRichTextUndoRedoActions action, string rtf)
        {
            this.action = action;
            this.rtf = rtf;
        }

        public PlainRichTextUndoRedoActions Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        public string Rtf
        {
            get
            {
                return rtf;
            }
            set
            {
                rtf = value;
            }
        }

        public Guid HyperLinkId
        {
            get
            {
                return hyperlinkid;
            }
            set
            {
                hyperlinkid = value;
            }
        }

        public int SelectionStart { get; set; }
        
        public int SelectionLength { get; set; }

        public int EndSelectionStart { get; set; }

        public int EndSelectionLength { get; set; }
    }
}
