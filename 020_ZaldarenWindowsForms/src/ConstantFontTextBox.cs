/*
 * Text box built on PlainTextPane that cleans up pasted text and exposes some keys as events. A
 * paste by Paste or Ctrl+V first swaps an RTF clipboard for its Unicode text with curly quotes
 * made straight. The original data object is put back afterwards, so the clipboard changes only
 * for the length of the paste. Tab, Shift+Tab and Enter are offered to CommandKeyPressed handlers
 * before normal processing. Ctrl+Z and Ctrl+Y raise CtrlZPressed and CtrlYPressed instead of the
 * base handling whenever a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public class ConstantFontTextBox : PlainTextPane
{
    /// <summary>
    /// Holds the original clipboard object between StripClipboard and RestoreClipboard; null means
    /// there is nothing to restore.
    /// </summary>
    private IDataObject clipobj;
    private bool supportshyperlinks = true;

    public ConstantFontTextBox()
    {
        // In design mode the defaults below are not applied.
        if (IDE.DesignMode)
        {
            return;
        }

        AllowScroll = true;
        BackColor = Color.White;
        Autofit = TextAutofit.ResizeShape;
        VerticalAlignment = VerticalAlign.Middle;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool SupportsHyperlinks
    {
        get => supportshyperlinks;
        set => supportshyperlinks = value;
    }

    public static string TextToRtf(string text, string fontName,
        TextAlign alignment, int sizeInPoints, Color color,
        bool bold, bool underline, bool italic)
    {
        // Loads the text, selects everything and applies the font settings to the whole selection,
        // then returns the document state.
        using (var editor = new PlainTextEditor())
        {
            editor.LoadRtfOrState(text);
            editor.Control.SelectAll();
            ITextFont font = editor.Control.Document.Selection.Font;
            font.Name = fontName;
            font.Size = sizeInPoints;
            font.ForeColor = color;
            font.Bold = bold;
            font.Underline = underline;
            font.Italic = italic;
            return editor.Control.Document.State;
        }
    }

    public override void Paste()
    {
        try
        {
            // The restore sits in finally, so the original clipboard comes back even when the
            // paste fails. A NullReferenceException from the paste is swallowed.
            StripClipboard();
            base.Paste();
        }
        catch (NullReferenceException)
        {
            return;
        }
        finally
        {
            RestoreClipboard();
        }
    }

    public new event KeyEventHandler CommandKeyPressed;

    public override bool PreProcessMessage(ref Message msg)
    {
        if (ContainsFocus && (msg.Msg == (int)Messages.WM_KEYDOWN))
        {
            if (CommandKeyPressed != null)
            {
                // Enum GetHashCode returns the underlying value, so this compares the virtual key
                // code in WParam with the Tab key code.
                if (msg.WParam.ToInt64() == Keys.Tab.GetHashCode())
                {
                    Keys keys = Keys.Tab;
                    // The Shift flag is added only when Shift is the sole modifier; Ctrl+Shift+Tab
                    // is reported as plain Tab.
                    if (ModifierKeys == Keys.Shift)
                    {
                        keys |= Keys.Shift;
                    }

                    var keyEvent = new KeyEventArgs(keys);
                    CommandKeyPressed(this, keyEvent);
                    // A handled key is consumed here, and an unhandled one falls through to the
                    // base processing below.
                    if (keyEvent.Handled)
                    {
                        return true;
                    }
                }
                else if (msg.WParam.ToInt64() == Keys.Enter.GetHashCode())
                {
                    var keyEvent = new KeyEventArgs(Keys.Enter);
                    CommandKeyPressed(this, keyEvent);
                    if (keyEvent.Handled)
                    {
                        return true;
                    }
                }
            }

            // Only Ctrl alone with V counts; Ctrl+Shift+V is not intercepted here.
            if (msg.WParam.ToInt64() == Keys.V.GetHashCode()
                && ModifierKeys == Keys.Control)
            {
                try
                {
                    StripClipboard();
                    return base.PreProcessMessage(ref msg);
                }
                finally
                {
                    RestoreClipboard();
                }
            }
        }

        return base.PreProcessMessage(ref msg);
    }

    /// <summary>
    /// Acts only when the clipboard has RTF and also Unicode text. For example, “Hi” is pasted as
    /// "Hi". In every other case clipobj ends null, so RestoreClipboard changes nothing.
    /// </summary>
    private void StripClipboard()
    {
        clipobj = Clipboard.GetDataObject() ;
        if (clipobj != null)
        {
            if (clipobj.GetDataPresent(DataFormats.Rtf))
            {
                var text = clipobj.GetData(DataFormats.UnicodeText) as string;

                if (text != null)
                {
                    var chars = new[] { new[] { '“', '"' }, new[] { '”', '"' }, new[] { '‘', '\'' }, new[] { '’', '\'' } };

                    foreach (char[] c in chars)
                    {
                        text = text.Replace(c[0], c[1]);
                    }


                    Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, text));
                    return;
                }
            }
        }

        clipobj = null;
    }

    /// <summary>
    /// Any failure to write the clipboard back is ignored.
    /// </summary>
    private void RestoreClipboard()
    {
        try
        {
            if (clipobj != null)
            {
                Clipboard.SetDataObject(clipobj);
            }
        }
        catch
        {
        }
    }

    public new event EventHandler CtrlZPressed;

    /// <summary>
    /// Once a handler is attached, only the event runs and the base handling is skipped.
    /// </summary>
    protected override void ProcessCtrlZKey()
    {
        if (CtrlZPressed == null)
        {
            base.ProcessCtrlZKey();
            return;
        }

          CtrlZPressed(this, System.EventArgs.Empty);
    }

    public new event EventHandler CtrlYPressed;

    protected override void ProcessCtrlYKey()
    {
        if (CtrlYPressed == null)
        {
            base.ProcessCtrlYKey();
            return;
        }

        CtrlYPressed(this, System.EventArgs.Empty);


    }
}
