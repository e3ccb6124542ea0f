/*
 * A text box shape that owns a ComboBoxMatching child as its drop-down. The combo is centred
 * vertically and pinned near the right edge, while the label text keeps clear of it through a
 * right text margin. DropDown returns the first child that implements IComboBoxMatchingShape.
 * Resize, PerformLayout, OnLocationChanged, OnSizeChanged and OnMoved all lead to CenterCombo,
 * which repositions that child after every size or position change. The DropDownWidth and
 * DropDownHeight setters resize the combo and adjust this shape around it. The shuffle flag, the
 * combo right margin and the item text are saved in both XML and binary form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes.Controls
{
    using Resources = Zaldaren.Design.Properties.Resources;

  /// <summary>This class represents a text box that supports some drop down options</summary>
  [Serializable]
  public class LabeledDropDown : TextBox, ILabeledDropDownShape, IChoice
  {
    /// <summary>
    /// Element name used by XName when this shape is written to XML.
    /// </summary>
    public const string LocalName = "labelDrDwn";
    /// <summary>Gets the type of the element for serialization of declarative state.</summary>
    protected override XName XName => LocalName;

    /// <summary>Prepares this instance for usage.</summary>
    /// <param name="slide">The slide the instance was created on.</param>
    public override void Initialize(ISlideBase slide)
    {
      base.Initialize(slide);
      // Set after base.Initialize, so this name replaces any the base assigned.
      name = "Match";
    }

    /// <summary>
    /// Creates the combo on the parent's slide and adds it as a child. The combo is hidden from the
    /// timeline and has no size handles, so only this class positions and sizes it. The final
    /// PerformLayout centres it.
    /// </summary>
    public void Initialize(IShape parent)
    {
      if (parent == null)
      {
        throw new ArgumentNullException(nameof(parent));
      }
      Initialize(parent.Slide);
      VerticalAlign = VerticalAlign.Top;
      HorizontalAlign = HorizontalAlign.Center;
      Autofit = Autofit.Both;
      var combo = ShapeFactory.Create<ComboBoxMatching>(parent.Slide);
      combo.ShowInTimeline = false;
      combo.Layer.SizeHandles = Handles.None;
      Children.Add(combo);
      combo.BringToFront();
      PerformLayout(Location);
    }

    /// <summary>
    /// The first three fields are layout constants. topbottomdropdownmargins is the padding kept
    /// above and below the combo by DropDownHeight. comboRightMargin is the gap between the combo
    /// and the right edge. defaultcomboheight is the lowest height GetNaturalHeight returns.
    /// </summary>
    private readonly float topbottomdropdownmargins = 5f;
    private float comboRightMargin = 85.0f;
    private readonly float defaultcomboheight = 22.0f;
    private string dropdownitemtext = string.Empty;
    private bool includeInShuffle = true;

    public LabeledDropDown()
    { }

    public LabeledDropDown(LabeledDropDown other, CopyOptions copyOptions) : base(other, copyOptions)
    {
      includeInShuffle = other.includeInShuffle;
      comboRightMargin = other.comboRightMargin;
      dropdownitemtext = other.dropdownitemtext;
    }

    public LabeledDropDown(XElement xelement, IXContext context) : base(xelement, context)
    { }

    public override bool DeleteIfEmpty => false;

    public override void Resize(Size oldSize, Size newSize)
    {
      base.Resize(oldSize, newSize);
      CenterCombo();
      // After recentring, the parent is told this shape moved.
      NotifyComboTextChanged();
    }

    public override VerticalAlign DefaultVerticalAlign
    {
      get => VerticalAlign.Top;
      set => base.DefaultVerticalAlign = value;
    }

    public override bool SupportsStates => false;

    public override bool SupportsEmphasisAnimation => false;

    public override IList<object>? GetDefaultShapeAppearanceKeys()
    {
      return null;
    }

    public override void GetSizeHandles(ref Handles handles)
    {
      base.GetSizeHandles(ref handles);
      // Removes the rotation handle from whatever handles the base allows.
      handles &= ~Handles.Rotation;
    }

    public override void PerformLayout(RectangleF layoutRectangle)
    {
      base.PerformLayout(layoutRectangle);
      CenterCombo();
    }

    /// <summary>
    /// A height of 50 is the floor that CenterCombo, DropDownWidth and DropDownHeight use for this
    /// shape.
    /// </summary>
    public override Size MinimumSize => new Size(0, 50);

    protected override void OnLocationChanged(LocationEventArgs e)
    {
      base.OnLocationChanged(e);
      CenterCombo();
    }

    /// <summary>
    /// Vertical step: the shape height is raised to at least 50 and the combo is centred in it. For
    /// example, a height of 40 with a combo height of 22 gives y = Top + 14.
    /// </summary>
    public void CenterCombo(bool forceRightMargin = false)
    {
      var dd = DropDown;
      if (dd is null)
      {
        return;
      }
      var h = Height;
      var minHeight = MinimumSize.Height;
      if (h < minHeight)
      {
        h = minHeight;
      }
      var y = Top + (h - dd.Height) / 2;
      var comboRightMargin = this.comboRightMargin;
      // A combo wider than 230 eats into the margin, so its left edge stays at Right − 315, where
      // a 230-wide combo with margin 85 would start. For example, width 300 gives a margin of 85 +
      // 230 − 300 = 15. The margin never drops below Margins.Right.
      if (dd.Width > MinComboWidth)
      {
        comboRightMargin = Math.Max(this.comboRightMargin + MinComboWidth - dd.Width, Margins.Right);
      }
      dd.Location = new RectangleF(Right - dd.Width - comboRightMargin, y, dd.Width, dd.Height);
      // The text margin is only updated when forced, or when the slide has a scene that is not in
      // the middle of a paste.
      if (forceRightMargin || (Slide?.Slides?.Scene is not null && !Slide.Slides.Scene.SlidePasting))
      {
        // This uses the stored field and not the shrunken local margin. A 300-wide combo with
        // margin 85 therefore reserves 300 + 85 − Margins.Right.
        TextMarginRight = (int)dd.Width + (int)this.comboRightMargin - Margins.Right;
      }
    }

    protected override Type LayerType => typeof(LabeledDropDownLayer);

    public bool EditableCombo
    {
      // Reads as false when there is no combo, and setting it then does nothing.
      get => DropDown != null && DropDown.Editable;
      set
      {
        if (DropDown != null)
        {
          DropDown.Editable = value;
        }
      }
    }

    protected override bool GetWrapTextCore()
    {
      return true;
    }

    public override float GetDefaultFontSize()
    {
      return (float) 12;
    }

    /// <summary>
    /// Scans the children on every access and returns the first combo-matching child, or null if
    /// there is none.
    /// </summary>
    public IComboBoxMatchingShape? DropDown
    {
      get
      {
        foreach (var child in Children.AsReadOnly())
        {
          if (child is IComboBoxMatchingShape shape)
          {
            return shape;
          }
        }
        return null;
      }
    }
    protected override StockImages TimeLayerIconType => StockImages.Design_LabelDropDown;

    protected override void OnRemoved(EventArgs e)
    {
      base.OnRemoved(e);
      // The combo child is also taken out of the Shapes collection when this shape is removed.
      var dd = DropDown;
      if (dd != null)
      {
        Shapes.Remove(dd);
      }
    }

    public override void OnMoved(MoveReason moveReason)
    {
      base.OnMoved(moveReason);
      PerformLayout(Location);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      CenterCombo();
    }

    /// <summary>
    /// Setting this does not move the combo. The new value takes effect at the next CenterCombo or
    /// DropDownWidth change.
    /// </summary>
    public float ComboRightMargin
    {
      get => comboRightMargin;
      set
      {
        if (!comboRightMargin.Equals(value))
        {
          comboRightMargin = value;
        }
      }
    }

    public static readonly float MinComboWidth = 230.0f;

    /// <summary>
    /// Measures the combo's CorrectAnswerText in a temporary editor at this shape's document scale,
    /// using the given width minus 30. The result is raised to at least 22. For example, width 200
    /// is measured at 170. Without a combo, the current Height is returned.
    /// </summary>
    public float GetNaturalHeight(float width)
    {
      using (var editor = new TextEditor(this))
      {
        var selector = DropDown;
        var num = Height;
        if (selector != null)
        {
          editor.LoadRtfOrState(selector.CorrectAnswerText, null);
          editor.Control.Document.Scale = DocumentScaleFactor;
          width -= 30f;
          num = editor.Control.GetNaturalHeight((int)width);
          if (num < defaultcomboheight)
          {
            num = defaultcomboheight;
          }
        }
        return num;
      }
    }

    protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
    {
      {
        // Export is never suppressed for this shape.
        return true;
      }
    }

    public float DropDownWidth
    {
      get
      {
        float result = 0.0f;
        if (DropDown != null)
        {
          result = DropDown.Width;
        }
        return result;
      }
      set
      {
        // Changes the width only when a combo exists and the value differs. The combo's left edge
        // then follows the same margin rule as CenterCombo.
        if (DropDown != null && DropDown.Width != value)
        {
          DropDown.Width = value;
          var comboRightMargin = this.comboRightMargin;
          if (value > MinComboWidth)
          {
            comboRightMargin = Math.Max(this.comboRightMargin + MinComboWidth - value, Margins.Right);
          }
          DropDown.Left = Right - value - comboRightMargin;
          // While the shape is not selected, it is refitted to its text. UserDefinedSize is forced
          // true for that call and then restored. The height is then raised to at least 50.
          if (!Selected)
          {
            var u = UserDefinedSize;
            UserDefinedSize = true;
            ResizeToFitText();
            UserDefinedSize = u;
            var minHeight = MinimumSize.Height;
            if (Height < minHeight)
            {
              // move to a minimum size
              Location = new RectangleF(Left, Top, Width, minHeight);
            }
          }
        }
      }
    }

    public float DropDownHeight
    {
      get
      {
        float result = 0.0f;
        if (DropDown != null)
        {
          result = DropDown.Height;
        }
        return result;
      }
      set
      {
        if (DropDown != null)
        {
          DropDown.Height = value;
          // A combo taller than the shape makes the shape the combo height plus 5 above and 5
          // below. For example, a value of 70 gives a height of 80.
          if (value > Height)
          {
            Location = new RectangleF(Location.Location, new SizeF(Width, value + 2.0f * topbottomdropdownmargins));
          }
          else
          {
            // Otherwise the height is kept but clamped to at least 50 and to at least the combo
            // height plus 10. For example, a height of 52 with a combo of 45 becomes 55.
            var h = Height;
            var minHeight = MinimumSize.Height;
            if (h < minHeight)
            {
              h = minHeight;
            }
            if (DropDown != null && h < DropDown.Height + 2.0f * topbottomdropdownmargins)
            {
              h = DropDown.Height + 2.0f * topbottomdropdownmargins;
            }
            Location = new RectangleF(Location.Location, new SizeF(Width, h));
          }
        }
      }
    }

    /// <summary>
    /// Null when there is no combo or the combo is not an IAnswer.
    /// </summary>
    public IAnswer? Match => DropDown as IAnswer;

    public string DropDownItemText
    {
      get => dropdownitemtext;
      set
      {
        // An undo entry is recorded and the shape marked dirty only when the text actually
        // changes.
        if (!Equals(dropdownitemtext, value))
        {
          AddHistory(Resources.TextChangeTransactionName);
          dropdownitemtext = value;
          MakeDirty();
        }
      }
    }

    string IChoice.Text
    {
      get => Text;
      set => Text = value;
    }

    string IChoice.PlainText => PlainText;

    public bool IncludeInShuffle
    {
      get => includeInShuffle;
      set
      {
        // An undo entry is recorded only when the value actually changes.
        if (value != includeInShuffle)
        {
          AddHistory(Resources.AnchorTransactionName);
          includeInShuffle = value;
        }
      }
    }

    public void NotifyComboTextChanged()
    {
      // Reported to the parent as a plain move, so the parent re-evaluates this child. Nothing
      // happens without a parent.
      Parent?.NotifyChildMoved(this, MoveReason.Moved);
    }

    public int ActualEndTime
    {
      get
      {
        var endTime = EndTime;
        // Always-shown or shown-until-end shapes report the slide's duration as their end.
        if (AlwaysShow || ShowUntilEnd)
        {
          endTime = Slide.Duration;
        }
        return endTime;
      }
    }

    public int ActualStartTime
    {
      get
      {
        var startTime = StartTime;
        // Always-shown shapes report a start of 0.
        if (AlwaysShow)
        {
          startTime = 0;
        }
        return startTime;
      }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
      var xelement = base.CreateXElement(writer);
      // Saved under the XML attribute names "shuffle", "comboRMrgn" and "itemText".
      xelement.Add(new XAttribute("shuffle", includeInShuffle),
        new XAttribute("comboRMrgn", comboRightMargin),
        new XAttribute("itemText", dropdownitemtext));
      return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
      base.ReadXElement(xelement, context);
      // The bool and float conversions throw when their attribute is missing. A missing itemText
      // gives a null string.
      includeInShuffle = (bool)xelement.Attribute("shuffle");
      comboRightMargin = (float)xelement.Attribute("comboRMrgn");
      dropdownitemtext = (string)xelement.Attribute("itemText");
    }

    /// <summary>Special constructor for deserialization.</summary>
    protected LabeledDropDown(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // nothing to do
    }

    /// <summary>Populates the serialization information.</summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The context.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The binary keys differ from the XML attribute names and must match those checked in
      // SetObjectData.
      info.AddValue("includeInShuffle", includeInShuffle);
      info.AddValue("comborightmargin", comboRightMargin);
      info.AddValue("dropdownitemtext", dropdownitemtext);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      // Each entry goes to the base first, then to the three fields here by key. False means no
      // one recognised it.
      if (base.SetObjectData(entry, c, context))
      {
        return true;
      }
      if (entry.GetBoolean(c, "includeInShuffle", ref includeInShuffle))
      {
        return true;
      }
      if (entry.GetSingle(c, "comborightmargin", ref comboRightMargin))
      {
        return true;
      }
      if (entry.GetString(c, "dropdownitemtext", ref dropdownitemtext))
      {
        return true;
      }
      return false;
    }
  }
}
