/*
 * Presents a RichTextBoxEx's live selection as an ITextRange: position, text, RTF state and
 * formatting are read from and written to the control on each call rather than captured at
 * construction. Font and paragraph adapters are created on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms.Spelling
{
  sealed class TextRange : ITextRange, IMutableBoxedStyle, IBoxedStyle
  {
    readonly RichTextBoxEx richTextBox;
    ITextFont font;
    ITextPara para;

    public TextRange(RichTextBoxEx richTextBox)
    {
      this.richTextBox = richTextBox;
    }

    public int Start => richTextBox.SelectionStart;

    public int Length => richTextBox.SelectionLength;
    public string Text
    {
      get => richTextBox.SelectedText;
      set => richTextBox.SelectedText = value;
    }

    public Guid? LinkId
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public string State
    {
      get => richTextBox.SelectedRtf;
      set => richTextBox.SelectedRtf = value;
    }

    #region ITextRange Members

    /// <summary>
    /// Created on first access and cached; both adapters are bound to the same control, so they
    /// also follow its current selection.
    /// </summary>
    public ITextFont Font => font ??= new TextFont(richTextBox, false);

    public ITextPara Paragraph => para ??= new TextPara(richTextBox, false);

    public IHyperlink Hyperlink
    {
      get
      {
        // Guid.Empty means no hyperlink is selected and gives null without enumerating; otherwise
        // the first hyperlink whose Id matches is returned, or null if none matches.
        Guid guid = richTextBox.SelectedHyperlinkId;
        if(guid != Guid.Empty)
        {
          foreach(HyperlinkFormat hyperlink in richTextBox.GetHyperlinks())
          {
            if(hyperlink.Id == guid)
              return hyperlink;
          }
        }
        return null;
      }
    }

    public string VariableName
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public ITextRange VariableRange => throw new NotSupportedException();

    public TextColor? BoxedLightColor
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public TextColor? BoxedDarkColor
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public BoxedStyle? BoxedStyle
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public void ChangeCase(TextCase textCase)
    {
      richTextBox.SetFontCase(textCase);
    }

    public void ClearFormatting()
    {
    }

    public void Select()
    {
      richTextBox.SelectionStart = Start;
      richTextBox.SelectionLength = Length;
    }

    public IEnumerable<Rectangle> Bounds => richTextBox.SelectionBounds;

    /// <summary>
    /// Callers going through ITextRange get the same lookup as callers using the class type.
    /// </summary>
    IHyperlink ITextRange.Hyperlink => Hyperlink;


    #endregion

    public object Save()
    {
      // Save and Restore use the selected RTF as state, the same value as State; Restore converts
      // the state with ToString, so it must not be null, and replaces the current selection with
      // that RTF.
      return richTextBox.SelectedRtf;
    }

    public void Restore(object state)
    {
      richTextBox.SelectedRtf = state.ToString();
    }
  }
}
