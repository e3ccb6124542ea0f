/*
 * Editor contract that joins a text control, text reader, undo support and disposal with
 * formatting commands, capability checks, save and restore of state, an edit session and a live
 * preview.
 */
using Zaldaren.Model.Text;
using Zaldaren.Undo;
using System;

namespace Zaldaren.Windows.Forms.Spelling
{
    public interface IRtfEditorOld :
                        ITextControl,
                        ITextReader,
                        IDisposable,
                        Zaldaren.Model.IUndoRedo,
                        IUndoManagerActivity
    {
        int Count { get; }
        /// <summary>
        /// Save returns an untyped object, which Restore takes back as its state.
        /// </summary>
        object Save();
        void Restore(object state);
        bool SupportsFontStyle(EditorFontStyle fstyle);
        bool SupportsParagraphStyle(EditorParagraphStyle pstyle);
        void ClearFormatting();
        void GrowFontSize();
        void ShrinkFontSize();
        void IncreaseIndent();
        void DecreaseIndent();
        void SetFontCase(Zaldaren.Enums.TextCase textCase);

        void BeginEdit();
        void EndEdit();
        bool Editing { get; }

        void BeginLivePreview();
        /// <summary>
        /// cancel defaults to false, so a bare EndLivePreview() call passes false.
        /// </summary>
        void EndLivePreview(bool cancel = false);
        bool LivePreviewing { get; }
    }
}
