/*
 * An AvalonEdit editor exposed through the application's IClipboard interface; it reports its
 * keyboard focus to the main form and limits its height to a number of lines. Copy and Cut go to
 * the editor's own commands, paste ignores the requested formatting, and duplication is not
 * supported. The height cap is MaxLines plus one default line heights; text changes can only set
 * the cap, while changing MaxLines can set it or lift it.
 */
using System;
using ICSharpCode.AvalonEdit;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public class MarkdownTextEditor : TextEditor, IClipboard
{

    #region Properties

    public event EventHandler ClipboardChanged;

    /// <summary>
    /// The default of int.MaxValue leaves the height uncapped for any realistic line count.
    /// </summary>
    public static readonly DependencyProperty MaxLinesProperty = DependencyProperty.Register(nameof(MaxLines), typeof(int), typeof(MarkdownTextEditor), new PropertyMetadata(int.MaxValue, OnMaxLinesChanged));

    public bool CanDuplicate => false;

    public bool CanCopy => HasSelection;

    public bool CanCut => HasSelection;

    public bool CanPaste => true;

    public int MaxLines
    {
        get => (int)GetValue(MaxLinesProperty);
        set => SetValue(MaxLinesProperty, value);
    }

    private bool HasSelection => SelectionLength > 0;

    #endregion

    #region Constructors

    public MarkdownTextEditor()
    {
        TextChanged += TextEditor_TextChanged;
    }

    /// <summary>
    /// Sets the cap only while MaxHeight is still unbounded and the text has reached MaxLines
    /// lines: MaxLines 5 with a 16-unit line height gives MaxHeight 96. Removing lines never lifts
    /// the cap here.
    /// </summary>
    private void TextEditor_TextChanged(object sender, EventArgs e)
    {
        if (LineCount >= MaxLines && LineCount != 0 && double.IsInfinity(MaxHeight))
        {
            MaxHeight = (MaxLines + 1) * TextArea.TextView.DefaultLineHeight;
        }
    }

    #endregion

    #region Methods

    void IClipboard.Copy()
    {
        Copy();
    }

    public void Duplicate()
    {
    }

    /// <summary>
    /// The formatting argument is ignored, and success is always reported.
    /// </summary>
    public bool Paste(PasteFormatting pasteFormatting)
    {
        base.Paste();
        return true;
    }

    void IClipboard.Cut()
    {
        Cut();
    }

    /// <summary>
    /// Nothing else in this class raises ClipboardChanged; owners call this after selection changes
    /// so that CanCopy and CanCut are read again.
    /// </summary>
    public void NotifySelectionChanged()
    {
        ClipboardChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    /// <summary>
    /// Focus changes tell MainFormBase.Current which editor is active, and pass null when focus
    /// leaves.
    /// </summary>
    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        MainFormBase.Current.FocusTextEditor(this);
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        MainFormBase.Current.FocusTextEditor(null);
    }

    /// <summary>
    /// With no lines nothing changes; otherwise the cap is lifted while there are fewer lines than
    /// MaxLines, and set to MaxLines plus one line heights once they reach it.
    /// </summary>
    private static void OnMaxLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not MarkdownTextEditor textEditor)
        {
            return;
        }

        var lines = textEditor.LineCount;
        var maxLines = textEditor.MaxLines;
        var lineHeight = textEditor.TextArea.TextView.DefaultLineHeight;

        if (lines == 0)
        {
            return;
        }

        if (lines < maxLines)
        {
            textEditor.MaxHeight = double.PositiveInfinity;
        }
        else
        {
            textEditor.MaxHeight = (maxLines + 1) * lineHeight;
        }

    }

}
