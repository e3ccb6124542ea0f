/*
 * Adapts the current selection of a RichTextBoxEx to the ITextPara paragraph-formatting interface.
 * Most supported properties read and write the control's Selection* properties directly, while
 * alignment is read by sending EM_GETPARAFORMAT through the ParaFormat property. Nullable setters
 * treat null as leaving the selection unchanged, and members the control cannot express throw
 * NotSupportedException.
 */
#nullable enable annotations
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;

using static Zaldaren.Runtime.InteropServices.Messages;
using static Zaldaren.Runtime.InteropServices.ParaFormatMask;

namespace Zaldaren.Windows.Forms.Spelling
{
  class TextPara : ITextPara
  {
    /// <summary>
    /// No range is stored, so every member works on whatever the control has selected at the moment
    /// of the call.
    /// </summary>
    readonly RichTextBoxEx richTextBox;
    readonly bool defaultFormatting;

    public TextPara(RichTextBoxEx richTextBox, bool defaultFormatting)
    {
      this.richTextBox = richTextBox;
      this.defaultFormatting = defaultFormatting;
    }

    /// <summary>
    /// cbSize tells the control which structure version is passed, and rgxTabs is allocated with 32
    /// entries to match the fixed-size tab array PARAFORMAT2 marshals.
    /// </summary>
    static PARAFORMAT2 CreateParaFormat()
    {
      var fmt = new PARAFORMAT2
      {
        cbSize = Marshal.SizeOf<PARAFORMAT2>(),
        rgxTabs = new int[32]
      };
      return fmt;
    }

    /// <summary>
    /// Each get sends EM_GETPARAFORMAT for the selection into a fresh structure; each set sends
    /// EM_SETPARAFORMAT and then raises the control's text-changed and formatting-changed
    /// notifications so listeners see the paragraph edit.
    /// </summary>
    PARAFORMAT2 ParaFormat
    {
      get
      {
        var pf = CreateParaFormat();
        user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), EM_GETPARAFORMAT, 0, pf);
        return pf;
      }
      set
      {
        user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), EM_SETPARAFORMAT, 0, value);
        richTextBox.DoTextChanged();
        richTextBox.NotifyFormattingChanged(true);
      }
    }

    #region ITextPara Members

    /// <summary>
    /// Tab editing has no backing here; this and the other members that throw NotSupportedException
    /// fail on every call.
    /// </summary>
    public void AddTab(float tabPos)
    {
      throw new NotSupportedException();
    }

    public void ClearAllTabs()
    {
      throw new NotSupportedException();
    }

    public void DeleteTab(int tabIndex)
    {
      throw new NotSupportedException();
    }

    public void ResetBlockAndSpansMatchingSelection()
    {
      throw new NotSupportedException();
    }

    public void ResetStylesKeepFormatting(ITextStyleSpanStyle commonStyle = null)
    {
      throw new NotSupportedException();
    }

    public void ResetStylesOnBlock()
    {
      throw new NotSupportedException();
    }

    public void ResetSpanFormatting(bool preserveFont)
    {
      throw new NotSupportedException();
    }

    public ITextStyleSpanStyle GetCommonStyle()
    {
      throw new NotSupportedException();
    }

    public ITextStyleRef Style
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public IEnumerable<float> Tabs => throw new NotSupportedException();

    public int? DefaultTabStop
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public TextAlign? Alignment
    {
      get
      {
        // The control clears PFM_ALIGNMENT from dwMask when the selected paragraphs differ in
        // alignment, so a mixed selection reads as null and a uniform one casts wAlignment
        // straight to TextAlign.
        var pf = ParaFormat;
        return !pf.dwMask.HasFlag(PFM_ALIGNMENT) ? (TextAlign?) null : (TextAlign) pf.wAlignment;
      }
      set
      {
        // Alignment is written through SelectionTextAlignment, not the ParaFormat setter; a null
        // value changes nothing, as in the other setters here that do not throw.
        if(value.HasValue)
          richTextBox.SelectionTextAlignment = value.Value;
      }
    }

    public int? FirstLineIndent
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public int? LeftIndent
    {
      get => richTextBox.SelectionIndent;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionIndent = value.Value;
      }
    }

    public int? RightIndent
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public float? SpaceBefore
    {
      // The factor of 20 is the twips-per-point ratio: 240 reads as 12, setting 12.5 stores 250,
      // and the int cast truncates, so 12.49 stores 249.
      get => richTextBox.SelectionSpacingBefore / 20f;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionSpacingBefore = (int)(value.Value * 20);
      }
    }

    public float? SpaceAfter
    {
      // Uses the same factor of 20 as SpaceBefore in both directions.
      get => richTextBox.SelectionSpacingAfter / 20f;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionSpacingAfter = (int)(value.Value * 20);
      }
    }

    public LineSpacingRule? LineSpacingRule
    {
      get => (LineSpacingRule?) richTextBox.SelectionLineSpacingRule;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionLineSpacingRule = value.Value;
      }
    }

    public float? LineSpacing
    {
      get => richTextBox.SelectionLineSpacing;
      set
      {
        // The float is truncated to int before storing, so 1.9 is stored as 1.
        if(value.HasValue)
          richTextBox.SelectionLineSpacing = (int)value.Value;
      }
    }

    public TextAlign? ListAlignment
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public int? IndentLevel
    {
      // The indent level always reads as 0, while setting it throws.
      get => 0;
      set => throw new NotSupportedException();
    }

    public int? ListIndex => throw new NotSupportedException();

    public int? ListStart
    {
      get => richTextBox.SelectionNumberingStart;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionNumberingStart = (short)value.Value;
      }
    }

    public TextColor? ListColor
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public int? ListSizePercent
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public float? ListTab
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public ListType? ListType
    {
      // Numbering values with no matching list type, including None, read as ListType.None.
      get => richTextBox.SelectionNumberingFormat.Numbering switch
      {
        Numbering.Bullet => Model.Text.ListType.Bullet,
        Numbering.Arabic => Model.Text.ListType.ListNumberedAsArabic,
        Numbering.Lowercase => Model.Text.ListType.ListNumberAsLCLetter,
        Numbering.Uppercase => Model.Text.ListType.ListNumberAsUCLetter,
        Numbering.LowercaseRoman => Model.Text.ListType.ListNumberAsLCRoman,
        Numbering.UppercaseRoman => Model.Text.ListType.ListNumberAsUCRoman,
        _ => Model.Text.ListType.None
      };
      set
      {
        if(value.HasValue)
        {
          // The current format is read first so only the numbering kind changes and the existing
          // NumberingStyle is kept; any list type not matched below, including None, turns
          // numbering off.
          var fmt = richTextBox.SelectionNumberingFormat;
          Numbering numbering = fmt.Numbering;
          switch(value.Value)
          {
            case Model.Text.ListType.Bullet: numbering = Numbering.Bullet; break;
            case Model.Text.ListType.ListNumberedAsArabic: numbering = Numbering.Arabic; break;
            case Model.Text.ListType.ListNumberAsLCLetter: numbering = Numbering.Lowercase; break;
            case Model.Text.ListType.ListNumberAsUCLetter: numbering = Numbering.Uppercase; break;
            case Model.Text.ListType.ListNumberAsLCRoman: numbering = Numbering.LowercaseRoman; break;
            case Model.Text.ListType.ListNumberAsUCRoman: numbering = Numbering.UppercaseRoman; break;
            default: numbering = Numbering.None; break;
          }

          richTextBox.SelectionNumberingFormat = new NumberingFormat(numbering, fmt.NumberingStyle);
        }
      }
    }

    public ListTypeFormat? ListTypeFormat
    {
      // None reads as Plain, Period as Period, and every other style, such as RightParenthesis, as
      // Parentheses.
      get => richTextBox.SelectionNumberingFormat.NumberingStyle switch
      {
        NumberingStyle.None => Model.Text.ListTypeFormat.Plain,
        NumberingStyle.Period => Model.Text.ListTypeFormat.Period,
        _ => Model.Text.ListTypeFormat.Parentheses
      };
      set
      {
        if(value.HasValue)
        {
          // As in the ListType setter, the current numbering kind is kept and only the style is
          // replaced.
          var fmt = richTextBox.SelectionNumberingFormat;
          NumberingStyle numberingStyle = fmt.NumberingStyle;
          // Minus and any other value store None, so a stored Minus reads back as Plain.
          switch(value.Value)
          {
            case Model.Text.ListTypeFormat.Plain: numberingStyle = NumberingStyle.None; break;
            case Model.Text.ListTypeFormat.Parentheses:
              numberingStyle = NumberingStyle.RightParenthesis;
              break;
            case Model.Text.ListTypeFormat.Period:
              numberingStyle = NumberingStyle.Period;
              break;
            default:
              numberingStyle = NumberingStyle.None;
              break;

          }
          richTextBox.SelectionNumberingFormat = new NumberingFormat(fmt.Numbering, numberingStyle);
        }
      }
    }

    public char? BulletChar
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public string BulletFont
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public System.Drawing.Image BulletPicture
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public bool? RightToLeft
    {
      get => richTextBox.SelectionRightToLeft;
      set
      {
        if(value.HasValue)
          richTextBox.SelectionRightToLeft = value.Value;
      }
    }

    public void IncreaseIndent()
    {
      richTextBox.IncreaseIndent();
    }

    public void DecreaseIndent()
    {
      richTextBox.DecreaseIndent();
    }

    #endregion
  }
}
