using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.UI;

/// <summary>
/// The text pane that edits the current slide's notes. The formatter context tells it apart from
/// the slide's own text editors, so that notes are formatted with the notes text styles. It is its
/// own text editor: the editing, live preview and hyperlink members run through a
/// <see cref="TextEditor"/> over this pane.
/// </summary>
public class NotesTextPane : TextPane, ITextEditor
{
    private readonly TextEditor editor;

    public NotesTextPane()
    {
        TextBaseFormat = new NotesTextBaseFormat();
        Host = new TextHost(this);
        editor = new TextEditor(this, Host);
    }

    /// <summary>The pane itself, as the text control that the editor works on.</summary>
    public new ITextControl Control => this;

    public ITextFormatter Shape
    {
        get => editor.Shape;
        set => editor.Shape = value;
    }

    public IHyperlinkList Hyperlinks
    {
        get => editor.Hyperlinks;
        set => editor.Hyperlinks = value;
    }

    public IEnumerable<ValueTuple<string, IEnumerable<Rectangle>>> Variables => editor.Variables;

    public ITriggerList Triggers
    {
        get => editor.Triggers;
        set => editor.Triggers = value;
    }

    public ITriggerProvider TriggerProvider
    {
        get => editor.TriggerProvider;
        set => editor.TriggerProvider = value;
    }

    public bool SupportsTextStyles => editor.SupportsTextStyles;

    public bool SupportsFontStyle(EditorFontStyle fstyle) => editor.SupportsFontStyle(fstyle);

    public bool SupportsParagraphStyle(EditorParagraphStyle pstyle) => editor.SupportsParagraphStyle(pstyle);

    public void ForceUpdate() => editor.ForceUpdate();

    /// <summary>
    /// The notes' theme fonts and colours are looked up again: the text is laid out and drawn anew.
    /// </summary>
    public void NotifyThemeChanged()
    {
        editor.ForceUpdate();
        Invalidate();
    }

    /// <summary>
    /// The notes are shown on the player's notes-panel colour of <paramref name="playerData"/>'s
    /// colour scheme, as the published transcript shows them.
    /// </summary>
    public void UpdateColorSchemeFromPlayerData(IPlayerData playerData, Zaldaren.Player.IPlayerTranscript transcript)
    {
        BackColor = new PlayerBackgroundColorService(new PlayerDataProvider(playerData)).NotesPanelColor;
        NotifyThemeChanged();
    }

    private sealed class PlayerDataProvider(IPlayerData playerData) : IPlayerDataProvider
    {
        public IPlayerData PlayerData { get; set; } = playerData;
    }

    public int Count => editor.Count;

    public object Save() => editor.Save();

    public void Restore(object state) => editor.Restore(state);

    public void BeginEdit() => editor.BeginEdit();

    public void EndEdit() => editor.EndEdit();

    public bool Editing => editor.Editing;

    public bool Cancelled => editor.Cancelled;

    public void CancelEdit(CancelEditReason reason) => editor.CancelEdit(reason);

    public void BeginLivePreview() => editor.BeginLivePreview();

    public void EndLivePreview() => editor.EndLivePreview();

    public bool LivePreviewing => editor.LivePreviewing;

    public bool SelectionOnly
    {
        get => editor.SelectionOnly;
        set => editor.SelectionOnly = value;
    }

    public void SetHyperlink(Guid id, string text, string linkText, int start, int length) => editor.SetHyperlink(id, text, linkText, start, length);

    public void InsertSymbol(string fontName, char symbol) => editor.InsertSymbol(fontName, symbol);

    public Color DefaultTextColor
    {
        get => editor.DefaultTextColor;
        set => editor.DefaultTextColor = value;
    }

    /// <summary>Shows the notes of <paramref name="state"/> (RTF or the editor's document state); null clears them.</summary>
    public void LoadNotes(string state) => editor.LoadRtfOrState(state ?? string.Empty);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            editor.Dispose();
        }

        base.Dispose(disposing);
    }
}
