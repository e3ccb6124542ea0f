/*
 * Implements a feedback-slide text box whose text is generated from a default title or body string
 * for its feedback slide type until the user stores different text. When the model's IsTextSet
 * flag is false, the Text getter builds RTF from that default. The setter, inside a Typing undo
 * group, sets the flag only for text that differs from the default, and otherwise clears it.
 * ResetPlaceholderText raises a flag so placeholder resets aren't marked as custom.
 */
namespace ElbeLia.DataModel.Shapes
{
  using Zaldaren.DataModel.Enums;
  using Zaldaren.DataModel.SimpleTypes;
  using Zaldaren.DataModel.Storyline.Shapes;
  using Zaldaren.Design;
  using Zaldaren.Design.Accessibility;
  using Zaldaren.Design.Ai;
  using Zaldaren.Design.DataModel.Shapes;
  using Zaldaren.Design.ErrorList.Issues;
  using Zaldaren.Model;
  using Zaldaren.Player;
  using Zaldaren.Runtime.Serialization;
  using ElbeLia.Shapes;
  using System;
  using System.Drawing;
  using System.Linq;
  using System.Runtime.Serialization;

  using xSerialization = Zaldaren.Runtime.Serialization.Serialization;
  using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;

  [Serializable]
	public sealed class FeedbackTextBox : TextBox<FeedbackTextBoxShapeModel>, IFeedbackTextBoxShape
  {
    #region Constructors

    /// <summary>
    /// Constructs a new instance of the FeedbackTextBox class.
    /// </summary>
    public FeedbackTextBox()
      : base(new FeedbackTextBoxShapeModel())
    {
    }

    /// <summary>
    /// Constructs a new instance of the FeedbackTextBox class.
    /// </summary>
    public FeedbackTextBox(FeedbackTextBoxShapeModel model)
      : base(model)
    {
    }

    /// <summary>
    /// Constructs a new instance of the FeedbackTextBox class.
    /// </summary>
    private FeedbackTextBox(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    /// <summary>
    /// Indicates whether or not this slide should be deleted if it is empty.
    /// </summary>
    public override bool DeleteIfEmpty
    {
      // Reports false unconditionally, so this box never asks to be deleted when empty.
      get { return false; }
    }

    public FeedbackSlideType SlideType
    {
      get
      {
        return this.Model.SlideType;
      }
      set
      {
        this.Model.SlideType = value;
      }
    }

    public bool IsTitle
    {
      get
      {
        return this.Model.IsTitle;
      }
      set
      {
        this.Model.IsTitle = value;
      }
    }

    public override string Text
    {
      get
      {
        if (!this.Model.IsTextSet)
        {
          // Center and Right map directly; every other value, Left included, becomes Left.
          var horiz = this.HorizontalAlign == HorizontalAlign.Center ? HorizontalAlignment.Center : (this.HorizontalAlign == HorizontalAlign.Right ? HorizontalAlignment.Right : HorizontalAlignment.Left);

          // IsTitle picks the title or body default for SlideType; the right-to-left flag comes
          // from player data for the display language.
          return InteractionBase.GetRTF(this.IsTitle ? InteractionBase.GetFeedbackTitle(this.SlideType) : InteractionBase.GetFeedbackText(this.SlideType), base.Text, Color.Empty, horiz, true, ((IPlayerDataProvider)this.Project).PlayerData.GetRightToLeft(this.Project.Languages.DisplayLanguage), this.Model.FontStyle);
        }

        return base.Text;
      }
      set
      {
        // Comparing against the getter skips the undo group when nothing changes.
        if (this.Text != value)
        {
          string rtf = this.GetTextCore(value);

          using (var group = this.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.Typing))
          {
            // Registers this shape with the undo group before the model changes.
            group.Add(this);

            // Text is kept as custom unless it is the default plain text, has no centre, justify
            // or right alignment, and its RTF equals base.Text; retyping the exact default into an
            // unchanged box clears IsTextSet instead.
            if (!IsDefaultPlainText(rtf) || HasAlignment(rtf) || !RtfMatches(rtf, base.Text))
            {
              // Skipped while ResetPlaceholderText runs, so that text isn't marked as custom.
              if (!settingplaceholder)
              {
                this.Model.IsTextSet = true;
              }

              base.Text = value;
            }
            else
            {
              this.Model.IsTextSet = false;
            }
          }
        }
      }
    }


    /// <summary>
    /// True only during ResetPlaceholderText; the finally block clears it even if the base call
    /// throws.
    /// </summary>
    bool settingplaceholder = false;
    public override void ResetPlaceholderText()
    {
      settingplaceholder = true;
      try
      {
        base.ResetPlaceholderText();
      }
      finally
      {
        settingplaceholder = false;
      }
    }
    /// <summary>
    /// Searches for the RTF centre, justify and right alignment control words as substrings; left
    /// alignment isn't checked.
    /// </summary>
    private bool HasAlignment(string rtf)
    {
      if (rtf.Contains(@"\qc")
        || rtf.Contains(@"\qj")
        || rtf.Contains(@"\qr"))
        return true;

      return false;
    }
    /// <summary>
    /// Strips the input to plain text and compares it exactly with the default string.
    /// </summary>
    private bool IsDefaultPlainText(string rtfOrPlainText)
    {
      var def = this.IsTitle ? InteractionBase.GetFeedbackTitle(this.SlideType) : InteractionBase.GetFeedbackText(this.SlideType);

      string plainText = TextEditor.GetPlainText(rtfOrPlainText);
      if (plainText == def)
        return true;

      return false;
    }
    private bool RtfMatches(string rtf1, string rtf2)
    {
      if (rtf1 == rtf2)
      {
        return true;
      }
      return false;
    }

    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.LegacySetObjectData(info, context);
      // FontStyle.Regular is passed as the fallback for files without this entry.
      this.Model.FontStyle = xSerialization.TryGetValue(info, SerializationConstants.FontStyle, FontStyle.Regular);
    }

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      // Each reader returns true when it consumed the entry, so the first match wins; false means
      // the entry wasn't recognised.
      if (base.LegacySetObjectData(entry, c, context)) return true;
      if (xSerialization.GetBoolean(entry, c, SerializationConstants.IsTextSet, this.Model.IsTextSet)) return true;
      if (xSerialization.GetBoolean(entry, c, SerializationConstants.IsTitle, this.Model.IsTitle)) return true;
      if (xSerialization.GetEnumValue(entry, SerializationConstants.SlideType, this.Model.SlideType)) return true;

      return false;
    }

    #region SerializationConstants class

    /// <summary>
    /// Contains all the string constants that are used for serialization, as used by this class.
    /// </summary>
    private static class SerializationConstants
    {
      /// <summary>
      /// These keys name entries in saved files, so renaming one stops older files restoring that
      /// field.
      /// </summary>
      public const string IsTextSet = "textset";
      public const string IsTitle = "istitle";
      public const string SlideType = "slidetype";
      public const string FontStyle = "fontStyle";
    }

    #endregion



  }
}
