/*
 * Starts in-place cell editing at a point, from a character, or with a select flag; it also
 * cancels and refreshes editing, and supplies a context popup and a disposable caret-restore
 * token.
 */
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System;

namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableInplaceEditorManager : IDisposable
{
    void BeginInlineEdit(PointF location);
    void BeginInlineEdit(char c);
    void BeginInlineEdit(bool select = false);

    void CancelInplaceEdit();

    RibbonContextPopup GetContextPopup();

    IDisposable GetInplaceEditorCaretRestoreToken(bool isEditing = true);

    void RefreshInlineEditor();
}
