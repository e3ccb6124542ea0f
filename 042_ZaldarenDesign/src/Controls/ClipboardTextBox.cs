/*
 * Text box that plugs the built-in TextBox editing commands into the application's shared
 * clipboard and undo/redo plumbing. While it holds keyboard focus, it is registered on
 * FormatterContext as both the clipboard binding and the undo/redo binding, and as the main form's
 * focused panel text box. Losing focus clears all three. Every text change raises UndoRedoChanged
 * and every selection change raises ClipboardChanged, so listeners can re-query CanUndo, CanCopy
 * and the rest.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using System;

namespace Zaldaren.Design.Controls;

public class ClipboardTextBox : TextBox, IClipboard, IUndoRedo, IUndoManagerActivity
{
    public event EventHandler UndoRedoChanged;

    public event EventHandler ClipboardChanged;

    bool IUndoManagerActivity.CanUndo => CanUndo;

    bool IUndoManagerActivity.CanRedo => CanRedo;

    /// <summary>
    /// Undo and redo both report the same typing action name, taken from the resources.
    /// </summary>
    public string UndoActionName => Zaldaren.Design.Properties.Resources.TypingTransationName;


    public string RedoActionName => Zaldaren.Design.Properties.Resources.TypingTransationName;

    public bool CanDuplicate => false;

    /// <summary>
    /// Copy and cut are offered only when at least one character is selected, while paste is
    /// offered whether or not the clipboard holds text.
    /// </summary>
    public bool CanCopy => HasSelection;

    public bool CanCut => HasSelection;

    public bool CanPaste => true;

    private bool HasSelection => SelectionLength > 0;

    /// <summary>
    /// Both undo interfaces forward to the TextBox's own undo stack, so undoing through either one
    /// changes the same history.
    /// </summary>
    void IUndoManagerActivity.Undo()
    {
        Undo();
    }

    void IUndoManagerActivity.Redo()
    {
        Redo();
    }

    void IUndoRedo.Undo()
    {
        Undo();
    }

    void IUndoRedo.Redo()
    {
        Redo();
    }

    public void NotifyTextChanged()
    {
        UndoRedoChanged?.Invoke(this, EventArgs.Empty);
    }

    public void NotifySelectionChanged()
    {
        ClipboardChanged?.Invoke(this, EventArgs.Empty);
    }

    void IClipboard.Copy()
    {
        Copy();
    }

    public void Duplicate()
    {

    }

    /// <summary>
    /// The requested formatting is not used: the plain TextBox paste runs and true is returned in
    /// every case.
    /// </summary>
    public virtual bool Paste(PasteFormatting pasteFormatting)
    {
        Paste();
        return true;
    }

    void IClipboard.Cut()
    {
        Cut();
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);

        FormatterContext.ClipboardBinding = this;
        FormatterContext.UndoRedoBinding = this;

        MainFormBase f = MainFormBase.Current;
        f.FocusedPanelTextBox = this;
    }


    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);

        FormatterContext.ClipboardBinding = null;
        FormatterContext.UndoRedoBinding = null;

        MainFormBase f = MainFormBase.Current;
        f.FocusedPanelTextBox = null;
    }

    protected override void OnSelectionChanged(RoutedEventArgs e)
    {
        base.OnSelectionChanged(e);
        NotifySelectionChanged();
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        NotifyTextChanged();
    }
}
