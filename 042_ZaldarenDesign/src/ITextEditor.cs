using System;
using System.Collections.Generic;
using System.Drawing;
namespace Zaldaren.Design;

using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Model.Text;

public interface ITextEditor : IDisposable
{
    /// <summary>
    /// Gets the RelativeTextControl this TextEditor is working on.
    /// </summary>
    ITextControl Control { get; }

    /// <summary>
    /// Gets or sets the IShape this TextEditor is formatting.
    /// </summary>
    Zaldaren.Design.Shapes.ITextFormatter Shape { get; set; }

    /// <summary>
    /// Gets or sets the hyperlinks this TextEditor is editing.
    /// </summary>
    IHyperlinkList Hyperlinks { get; set; }

    IEnumerable<ValueTuple<string, IEnumerable<Rectangle>>> Variables { get; }

    /// <summary>
    /// Gets or sets the ITriggerList object this TextEditor is manipulating.
    /// </summary>
    ITriggerList Triggers { get; set; }

    /// <summary>
    /// Gets or sets the ITriggerProvider for this editor to obtain a trigger list when necessary.
    /// </summary>
    Zaldaren.Design.Triggers.ITriggerProvider TriggerProvider { get; set; }

    /// <summary>
    /// Gets whether this TextEditor supports standard TextStyles.
    /// </summary>
    bool SupportsTextStyles { get; }

    /// <summary>
    /// Gets whether this TextEditor supports the EditorFontStyle.
    /// </summary>
    /// <param name="fstyle">EditorFontStyle to test support against.</param>
    /// <returns>True if this TextEditor supports this EditorFontStyle or False if not.</returns>
    bool SupportsFontStyle(EditorFontStyle fstyle);

    /// <summary>
    /// Gets whether this TextEditor supports the EditorParagraphStyle.
    /// </summary>
    /// <param name="pstyle">EditorParagraphStyle to test support against.</param>
    /// <returns>True if this TextEditor supports this EditorParagraphStyle or False if not.</returns>
    bool SupportsParagraphStyle(EditorParagraphStyle pstyle);

    /// <summary>
    /// Invalidate the area this TextEditor is formatting.
    /// </summary>
    void Invalidate();

    /// <summary>
    /// Refreshes immediately rather than waiting for invalidation.
    /// </summary>
    void ForceUpdate();

    /// <summary>
    /// Gets the number of OpenEdit requests that have occurred without a matching OpenEdit.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Opaque snapshot of editor state; pass it back unchanged to Restore.
    /// </summary>
    object Save();

    void Restore(object? state);

    /// <summary>
    /// BeginEdit and EndEdit must balance; Count tracks unmatched opens.
    /// </summary>
    void BeginEdit();

    void EndEdit();

    bool Editing { get; }

    bool Cancelled { get; }

    /// <summary>
    /// Cancels any active editing operation and reverts any modifications made.
    /// </summary>
    /// <param name="reason">What led to the cancellation operation.</param>
    void CancelEdit(CancelEditReason reason);

    /// <summary>
    /// Live preview is separate from editing; BeginLivePreview and EndLivePreview must be paired.
    /// </summary>
    void BeginLivePreview();

    void EndLivePreview();
    bool LivePreviewing { get; }
    bool SelectionOnly { get; set; }

    /// <summary>
    /// start and length are character offsets in the text; id identifies the hyperlink.
    /// </summary>
    void SetHyperlink(Guid id, string text, string linkText, int start, int length);

    void InsertSymbol(string fontName, char symbol);

    System.Drawing.Color DefaultTextColor { get; set; }
}
