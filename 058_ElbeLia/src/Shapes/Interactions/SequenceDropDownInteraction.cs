/*
 * Implements the sequence drop-down interaction, a container of editable ComboBoxSequence choices.
 * Layout runs when a choice is added, on PerformLayout and when a child moves. A flag, story
 * resizing and undo/redo block it from re-entering. Layout measures the choices' text to give
 * every drop-down one shared width and height, then stacks them with a 10-unit gap. At publish it
 * turns shuffling off, adds review shapes unless the interaction is a survey, and merges each
 * drop-down's single item into one list shared by all of them. The answer is read from each
 * drop-down's SelectedItemData.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.TabOrder;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Model.Text;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public class SequenceDropDownInteraction : SequenceInteractionBase, ISequenceDropDownInteractionShape
{
  public new const string LocalName = "seqDropDownIntr";
  protected override System.Xml.Linq.XName XName => LocalName;

  /// <summary>
  /// These are the starting values for the measured maximum width and height. The height is capped
  /// at maxitemheight.
  /// </summary>
  readonly float defaultwidth = 235f;
  readonly float defaultheight = 22;
  readonly float maxitemheight = 48f;

  public SequenceDropDownInteraction() { }

  public SequenceDropDownInteraction(SequenceDropDownInteraction other, CopyOptions copyOptions) : base(other, copyOptions) { }

  public SequenceDropDownInteraction(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context) { }

  protected SequenceDropDownInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
  {
  }

  public override ThemeColor DefaultForeColor
  {
    get { return ThemeColor.FromColor(Zaldaren.Drawing.ZaldarenColors.ChoiceForeColor, 100_000); }
    set { base.DefaultForeColor = value; }
  }

  public override InteractionType InteractionType => InteractionType.SequenceDropDown;

  public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.None;

  public override void Initialize(ISlideBase slide)
  {
    base.Initialize(slide);
    AutoScrollMargin = new SizeF(0, 16);
  }

  protected override string DefaultName => ElbeLia.Properties.CaptureResources.Resources.DefaultNameSequenceDropDown;

  protected override string InteractionTypeId => "Sequence Drop-down";

  protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
  {
    // Each new choice is made editable before the caller's initializeAction runs, so that action
    // can still change it.
    return ShapeFactory.Create<ComboBoxSequence>(Slide, (choice) =>
    {
      choice.Editable = true;
      initializeAction?.Invoke(choice);
    });
  }

  public IComboBoxSequenceShape DropDown
  {
    get
    {
      // Returns the first combo box child, or null if there is none.
      foreach (var child in Children.AsReadOnly())
      {
        if (child is IComboBoxSequenceShape comboboxbase) { return comboboxbase; }
      }

      return null;
    }
  }

  /// <summary>
  /// Set while LayoutChoices runs, so PerformLayout and OnChildMoved do not start a nested layout.
  /// </summary>
  bool layingoutchoices;

  protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
  {
    base.OnChoiceAdded(e);

    // Only the first choice in the event is selected, but the layout that follows covers all
    // choices.
    var choice = (IShape)e.Choices[0];
    choice.SelectOnly(ShapeSelectionReason.Added);

    LayoutChoices(choice);
  }

  protected override IMargins GetChoiceOuterMargins(IShape choice = null)
  {
    return new Margins(0, 20, 0, 0);
  }

  public override void PerformLayout(RectangleF layoutRectangle)
  {
    base.PerformLayout(layoutRectangle);

    // Skipped during choice layout, story resizing and undo/redo, so layout does not re-enter
    // itself or move shapes while an undo restores them.
    if (!(layingoutchoices || StoryResizing || UndoManager.IsUndoingOrRedoing))
    {
      LayoutChoices(null);
    }
  }

  protected override void OnChildMoved(ShapeMoveEventArgs e)
  {
    if (!(layingoutchoices || StoryResizing || UndoManager.IsUndoingOrRedoing))
    {
      // PerformLayout leads back to LayoutChoices, so moving one child restacks all of them.
      PerformLayout(Location);
    }

    base.OnChildMoved(e);
  }

  protected override void LayoutChoices(IShape movedShape)
  {
    // Nothing is laid out while importing.
    if (!Importing)
    {
      layingoutchoices = true;

      try
      {
        LayoutDropDowns();
      }
      finally
      {
        // Cleared in finally, so a failed layout does not leave later layouts blocked.
        layingoutchoices = false;
      }
    }
  }

  void LayoutDropDowns()
  {
    var verticalgap = 10f;
    var top = VirtualDisplayRectangle.Top;

    CheckDropDownSizes();

    var list = ChoiceShapes;
    // The choices are stacked in the order produced by VerticalChoiceComparer.
    list.Sort(new VerticalChoiceComparer());

    foreach (var choice in list)
    {
      // The flags are saved before Location is assigned and restored afterwards, so any change the
      // Location setter makes to them is undone.
      var userdefinedlocation = choice.UserDefinedLocation;
      var userdefinedsize = choice.UserDefinedSize;

      var height = choice.Height;
      var width = choice.Width;

      // A choice placed by the user keeps its position, but the next top still follows that
      // choice's bottom.
      if (!choice.UserDefinedLocation)
      {
        choice.Location = new RectangleF(Left, top, width, height);
      }

      choice.UserDefinedLocation = userdefinedlocation;
      choice.UserDefinedSize = userdefinedsize;

      // For example, a choice with its bottom at 72 puts the next one at 82.
      top = choice.Bottom + verticalgap;
    }
  }

  void CheckDropDownSizes()
  {
    var maxwidth = defaultwidth;
    var maxheight = defaultheight;
    var allowedwidth = 0f;

    var dropdowns = Choices.ToArray();

    using (var texteditor = new TextEditor())
    {
      IControlShape last = null;

      foreach (IControlShape dropdown in dropdowns)
      {
        texteditor.LoadRtfOrState(dropdown.Text, (ITextStyleFactory)null, null);
        texteditor.Control.Document.Scale = DocumentScaleFactor;

        var width = texteditor.Control.GetNaturalWidth(0);
        // This keeps the widest natural text width, and the result is never below 235.
        if (width > maxwidth) { maxwidth = width; }

        last = dropdown;
      }

      if (last != null)
      {
        // Example: text 250 wide with margins of 4 and 4 gives 250 + 4 + 4 + 20 = 278. With Width
        // 300 and outer margins 0 and 20, the limit is 280, so 278 stays. With no choices,
        // allowedwidth stays 0.
        allowedwidth = maxwidth + ((ITextBoxBase)last).Margins.Left + ((ITextBoxBase)last).Margins.Right + 20;  // 20 for the arrow

        var outer = GetChoiceOuterMargins(last);

        if (allowedwidth > (Width - outer.Left - outer.Right))
        {
          allowedwidth = Width - outer.Left - outer.Right;
        }
      }

      foreach (IShape choice in dropdowns)
      {
        texteditor.LoadRtfOrState(choice.Text, (ITextStyleFactory)null, null);
        texteditor.Control.Document.Scale = DocumentScaleFactor;
        // Heights are measured at the shared width plus 11. The tallest wins, the result is never
        // below 22, and it is capped at 48 below.
        var height = texteditor.Control.GetNaturalHeight((int)allowedwidth) + 11;

        if (height > maxheight)
        {
          maxheight = height;
        }
      }

    }

    if (maxheight > maxitemheight) { maxheight = maxitemheight; }

    foreach (var dropdown in dropdowns)
    {
      var shape = (IShape)dropdown;

      var location = shape.Location.Location;
      // Shifts a drop-down left so its right edge does not pass the interaction's Right.
      if ((location.X + allowedwidth) > Right)
      {
        location.X = (Right - allowedwidth);
      }


      // Every drop-down gets the same size.
      shape.Location = new RectangleF(location, new SizeF(allowedwidth, maxheight));
    }
  }

  protected override Zaldaren.Bridgewater.Player.Conditions.bwCondition GetValidCondition(ITrigger itrigger)
  {
    // The condition holds only when every combo box has a SelectedItemData other than the empty
    // string.
    var and = new bwAnd();

    foreach (var shape in ChoiceShapes.AsReadOnly())
    {
      if (shape is IComboBoxSequenceShape combobox)
      {
        var path = PlayerUtils.BuildPath(itrigger.GetRelativeKey(this, combobox), combobox.UniqueKey, "SelectedItemData");

        and.AddCompare(eCompareOp.noteq, path, eValueType.var, "", eValueType.str);
      }
    }

    return new bwCondition(and);
  }

  public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slidebase)
  {
    var drop = base.GetStageObject(service, slidebase);

    var shuffle = GetShuffleGroup(drop);

    if (shuffle != null)
    {
      // Shuffling is forced off, and Resume copies that value, so both are false.
      shuffle.Shuffle = false;
      shuffle.Resume = shuffle.Shuffle;
    }

    if (!IsSurvey)
    {
      var reviewGroup = TriggerPublish.FindActionGroup(slidebase, ReviewModeShowCorrectIncorrectActGroup, true);

      var index = 0;

      foreach (ITextBoxBase choice in ChoiceShapes)
      {
        var actshow = new bwActShow(PlayerUtils.BuildPath(UniqueKey, GetReviewShapeID(choice)), eValueType.str);

        // Half the choice width, truncated: 235 gives 117. OnSlideBaseWrite sets ReviewWidth with
        // the same rule.
        var width = (int)(choice.Width / 2);
        CreateDropDownReviewShape(service, slidebase.Slide, choice, index++, drop as bwObjScrollArea, choice.Text, GetReviewShapeID(choice), width);

        reviewGroup.AddAction(actshow);
      }
    }

    return drop;
  }

  protected override void OnSlideBaseWrite(bwSlideBase slideBase)
  {
    base.OnSlideBaseWrite(slideBase);

    // Gathers the first item of each drop-down into one list. AddChild leaves exactly one item in
    // each.
    var reviewdropdowndata = new bwObjectData { ItemList = new List<bwListItemData>() };

    var list = new List<bwObjDroplist>();

    foreach (var choice in ChoiceShapes.AsReadOnly())
    {
      var drop = slideBase.FindObject(choice.UniqueKey) as bwObjDroplist;

      if (drop != null)
      {
        drop.ReviewWidth = (int)(choice.Width / 2);
        reviewdropdowndata.ItemList.Add(drop.Data.ItemList[0]);

        list.Add(drop);
      }
    }

    var index = 0;

    foreach (var drop in list)
    {
      var reviewdata = drop.Data.TextData;

      // All drop-downs share the same ItemList instance, each keeps its own TextData, and
      // ReviewIndex records its position in the list.
      drop.Data = new bwObjectData { ItemList = reviewdropdowndata.ItemList };
      drop.Data.TextData = reviewdata;
      drop.ReviewIndex = index++;

    }
  }

  public static string GetReviewShapeID(IShape s)
  {
    // A key "abc" gives "abc_ReviewShape". The review show actions in GetStageObject use the same
    // id.
    return s.UniqueKey + "_ReviewShape";
  }

  public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
  {
    // Pairs "statements." plus the choice id with the drop-down's selected item data as the
    // learner's response.
    interaction.ResponseDefinition.AddAction(
      new bwActAddPairResponse(interaction.Id, "statements." + choiceId,
      PlayerUtils.BuildPath(this.UniqueKey, relativeShapeId, "SelectedItemData"), eValueType.str, eValueType.var));
  }

  public override void AddChild(Zaldaren.Player.IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
  {
    base.AddChild(service, slideObj, stageObj);

    if (stageObj is bwObjDroplist drop)
    {
      var dropDownData = new bwObjectData { ItemList = new List<bwListItemData>() };
      // The item keeps the drop-down's current text and holds "choices." plus the choice id as its
      // data. The drop-down's own text data is then replaced with a new bwTextData.
      var listitem = new bwListItemData() { TextData = drop.Data.TextData, ItemData = "choices." + ChoiceIdFromId(stageObj.Id) };
      dropDownData.ItemList.Add(listitem);

      var textdata = new bwTextData();

      drop.Data = dropDownData;
      drop.Data.TextData = textdata;

      // Text rendering for every drop-down uses DropDown, the first combo box child.
      InteractionBase.SetSelectTextEmf(service, DropDown, slideObj, DropDown as ITextBaseFormat, DropDown.Slide.Size, drop, DropDown.Text, ((ITextBoxBase)DropDown).RightToLeft);
    }
  }
}
