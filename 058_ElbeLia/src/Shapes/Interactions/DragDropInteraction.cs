/*
 * Models a free-form drag-and-drop question. Each choice pairs a drag item shape (ShapeGuid) with
 * a drop target shape (MatchShapeGuid). The class also holds interaction-wide options: snapping,
 * return-to-start, one item per target, delayed feedback and a reveal order for drag items.
 * Designer setters record history, mark the object dirty and notify, and XML and binary
 * serialization write and read the same fields. At publish time, OnSlideBaseWrite gives the player
 * stage objects drag/drop ids, an ItemWasDragged variable and state-switching events, which
 * GetValidCondition and GetSubmitAction then test. PublishAddChoicesCore emits LMS choices,
 * statements, pair responses and one evaluated answer.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using MessagePack;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Serilog;

namespace ElbeLia.Shapes.Interactions;

[Serializable]

public sealed class 
    DragDropInteraction : FreeFormInteractionBase, IDragDropInteractionShape
{
  /// <summary>
  /// Element name used by the XName override when this interaction is written to or read from the
  /// project XML.
  /// </summary>
  public const string LocalName = "dragDropIntr";
    protected override XName XName   => (XName) LocalName;

    public override bool IsInteractionAccessible
  {
    get => false;
  }

  
  /// <summary>
  /// Snapping to targets is on by default; delayFeedback is also on by default and snaplocation
  /// starts at the centre.
  /// </summary>
  bool snaptotargets = true;
    private bool allowonlyonedropitem;
    private DragDropSnapLocation snaplocation = DragDropSnapLocation.SnapToCenter;
    private bool returntostartpoint;
    private bool revealdragoneattime;
    /// <summary>
    /// Player variable name that GetValidCondition tests; it must match the literal name
    /// OnSlideBaseWrite declares and sets on each drag item.
    /// </summary>
    const string Draggedvar = "ItemWasDragged";
    private DragDropReturnMode returnmode;
    private bool delayFeedback = true;
    /// <summary>
    /// Ordered drag item guids used when drag items are revealed one at a time; the RevealOrder
    /// getter reconciles it against the current choices before handing it out.
    /// </summary>
    private List<Guid> revealorder = new List<Guid>();

    public DragDropInteraction()
    {
    }

    /// <summary>
    /// Copy constructor: value-type options are assigned directly. The reveal order goes through
    /// ObjectCloner with the same copy options instead of plain assignment.
    /// </summary>
    public DragDropInteraction(DragDropInteraction other, CopyOptions copyOptions)
      : base((FreeFormInteractionBase) other, copyOptions)
    {
      this.snaptotargets = other.snaptotargets;
      this.returntostartpoint = other.returntostartpoint;
      this.revealdragoneattime = other.revealdragoneattime;
      this.snaplocation = other.snaplocation;
      this.allowonlyonedropitem = other.allowonlyonedropitem;
      this.delayFeedback = other.delayFeedback;
      this.revealorder = ObjectCloner.CloneMember<List<Guid>>(other.revealorder, copyOptions);
      this.returnmode = other.returnmode;
    }

    /// <summary>
    /// Binary deserialization constructor; the fields are filled through SetObjectData, one entry
    /// at a time.
    /// </summary>
    private DragDropInteraction(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }

     /// <summary>
     /// XML constructor; reading is left to the base class and to ReadXElement.
     /// </summary>
     public DragDropInteraction(
      XElement xelement,
      IXContext context)
      : base(xelement, context)
    {
   
    }

    protected override string DefaultName => CaptureResources.Resources.DragAndDrop;

    protected override string InteractionTypeId => "Drag and Drop";

    public override InteractionType InteractionType
    {
      get => InteractionType.FreeFormDragDrop;
    }

    /// <summary>
    /// Only the first matching occurrence is removed. A choice not in the list is ignored rather
    /// than raising an error.
    /// </summary>
    protected override void RemoveChoiceInternal(IScoringDataProvider choice)
    {
      List<IScoringDataProvider> choices = this.choices;
      if (!choices.Contains(choice))
        return;
      choices.Remove(choice);
    }

    public override InteractionFeedbackType SupportedFeedbackTypes
    {
      // Feedback and scoring are offered only for the interaction as a whole, never per choice.
      get => InteractionFeedbackType.None | InteractionFeedbackType.ByInteraction;
    }

    public override InteractionScoreType SupportedScoreTypes
    {
      get => InteractionScoreType.None | InteractionScoreType.ByInteraction;
    }

    /// <summary>
    /// Returning true to the base class lets choices without a shape through; ValidateChoices below
    /// keeps such a choice only while its target shape exists.
    /// </summary>
    protected override bool AllowNullShapeChoices => true;

    

    /// <summary>
    /// Filters the base-validated choices in two passes. First it collects every drop target shape
    /// that exists. Then it keeps a choice when its drag shape exists and is not itself someone's
    /// drop target, or when the drag shape is gone but its target still exists. Example: choices
    /// (A→X) and (X→Y) with all shapes present. X is a target, so (X→Y) is dropped and only (A→X)
    /// is returned. Choices that are not free-form choices are dropped entirely.
    /// </summary>
    protected override List<IScoringDataProvider> ValidateChoices(
      List<IScoringDataProvider> choices)
    {
      List<IScoringDataProvider> dataProviderList1 = base.ValidateChoices(choices);
      List<IScoringDataProvider> source = new List<IScoringDataProvider>();
      foreach (IScoringDataProvider dataProvider in dataProviderList1)
      {
        if (dataProvider is IInteractionFreeFormChoice formChoice)
        {
          // Targets are gathered first so the second pass can reject any drag shape that is also
          // used as a target.
          IShape shape1 = this.Shapes.GetShape(formChoice.MatchShapeGuid);
          if (shape1 != null)
            source.Add((IScoringDataProvider) shape1);
        }
      }
      List<IScoringDataProvider> dataProviderList2 = new List<IScoringDataProvider>();
      foreach (IScoringDataProvider choice in dataProviderList1)
      {
        if (choice is IInteractionFreeFormChoice interactionFreeFormChoice)
        {
          IShape shape2 = this.Shapes.GetShape(interactionFreeFormChoice.ShapeGuid);
          if (shape2 != null)
          {
            if (!source.Contains((IScoringDataProvider) shape2))
              dataProviderList2.Add((IScoringDataProvider) interactionFreeFormChoice);
          }
          else if (this.Shapes.GetShape(interactionFreeFormChoice.MatchShapeGuid) != null)
            dataProviderList2.Add((IScoringDataProvider) interactionFreeFormChoice);
        }
      }
      return dataProviderList2;
    }

    /// <summary>
    /// Only drag items count as drag-drop interactive here; drop targets are reported separately by
    /// ShapeIsDropTarget.
    /// </summary>
    public override bool ShapeIsDragDropInteractive(IShape shape) => this.ShapeIsDragItem(shape);

    /// <summary>
    /// A shape is a drag item when any free-form choice names its guid as ShapeGuid; otherwise the
    /// base class decides.
    /// </summary>
    public override bool ShapeIsDragItem(IShape shape)
    {
      foreach (object choice in (IEnumerable<IScoringDataProvider>) this.Choices)
      {
        if (choice is IInteractionFreeFormChoice interactionFreeFormChoice && 
            shape.Guid == interactionFreeFormChoice.ShapeGuid)
          return true;
      }
      return base.ShapeIsDragItem(shape);
    }

    /// <summary>
    /// Mirror of ShapeIsDragItem, matching the shape's guid against MatchShapeGuid instead.
    /// </summary>
    public override bool ShapeIsDropTarget(IShape shape)
    {
      foreach (object choice in (IEnumerable<IScoringDataProvider>) this.Choices)
      {
        if (choice is IInteractionFreeFormChoice interactionFreeFormChoice && shape.Guid == interactionFreeFormChoice.MatchShapeGuid)
          return true;
      }
      return base.ShapeIsDropTarget(shape);
    }

    /// <summary>
    /// Every option setter below follows one pattern. An unchanged value returns early, so no
    /// history entry is made. The history entry is added while the old value is still in place; the
    /// field then changes, the object is marked dirty and listeners are notified.
    /// </summary>
    public bool SnapToTargets
    {
      get => this.snaptotargets;
      set
      {
        if (this.snaptotargets == value)
          return;
        this.AddHistory(CaptureResources.Resources.SnapToTargets);
        this.snaptotargets = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public bool AllowOnlyOneDropItem
    {
      get => this.allowonlyonedropitem;
      set
      {
        if (this.allowonlyonedropitem == value)
          return;
        this.AddHistory(CaptureResources.Resources.AllowOnlyOneDropItem);
        this.allowonlyonedropitem = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public DragDropSnapLocation SnapLocation
    {
      get => this.snaplocation;
      set
      {
        if (this.snaplocation == value)
          return;
        this.AddHistory(CaptureResources.Resources.SnapLocation);
        this.snaplocation = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public bool ReturnToStartPoint
    {
      get => this.returntostartpoint;
      set
      {
        if (this.returntostartpoint == value)
          return;
        this.AddHistory(CaptureResources.Resources.ReturnToStartPoint);
        this.returntostartpoint = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public DragDropReturnMode ReturnMode
    {
      get => this.returnmode;
      set
      {
        if (this.returnmode == value)
          return;
        this.AddHistory(CaptureResources.Resources.ReturnMode);
        this.returnmode = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public bool RevealDragOneAtTime
    {
      get => this.revealdragoneattime;
      set
      {
        if (this.revealdragoneattime == value)
          return;
        this.AddHistory(CaptureResources.Resources.RevealDragItemsOneAtATtime);
        this.revealdragoneattime = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    public bool DelayFeedback
    {
      get => this.delayFeedback;
      set
      {
        if (this.delayFeedback == value)
          return;
        this.AddHistory(CaptureResources.Resources.DelayFeedback);
        this.delayFeedback = value;
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    /// <summary>
    /// Rebuilds revealorder to match the live drag items while keeping the user's order. Guids
    /// whose drag shape no longer exists are removed, and new drag items are appended at the end.
    /// Example: order [A, B] with live drag items [B, C] becomes [B, C]. A drag shape shared by two
    /// choices is appended only once, because of the Contains check.
    /// </summary>
    private void SanityCheckRevealOrder()
    {
      List<Guid> liveDragGuids = new List<Guid>();
      foreach (IScoringDataProvider scoringDataProvider in this.Choices)
      {
        if (scoringDataProvider is IInteractionFreeFormChoice interactionFreeFormChoice && this.Shapes.GetShape(interactionFreeFormChoice.ShapeGuid) != null)
          liveDragGuids.Add(interactionFreeFormChoice.ShapeGuid);
      }
      // Iterates over a copy so entries can be removed from the list being checked.
      foreach (Guid guid in this.revealorder.ToArray())
      {
        if (!liveDragGuids.Contains(guid))
          this.revealorder.Remove(guid);
      }
      foreach (Guid guid in liveDragGuids)
      {
        if (!this.revealorder.Contains(guid))
          this.revealorder.Add(guid);
      }
    }

    /// <summary>
    /// Reading this property can modify revealorder, because the sanity check runs first. The
    /// returned list is the internal one, typed as read-only.
    /// </summary>
    public IReadOnlyList<Guid> RevealOrder
    {
      get
      {
        this.SanityCheckRevealOrder();
        return (IReadOnlyList<Guid>) this.revealorder;
      }
      set
      {
        // Only reference equality is checked, so assigning an equal but different list still
        // records history. ToList stores a new list, so later changes to the caller's collection
        // do not reach this object.
        if ((object) this.revealorder == (object) value)
          return;
        this.AddHistory(CaptureResources.Resources.DragState);
        this.revealorder = value.ToList<Guid>();
        this.MakeDirty();
        this.NotifyChange();
      }
    }

    /// <summary>
    /// Keeps the reveal order pointing at a shape whose guid was replaced. The new guid takes the
    /// old one's position. Example: [A, B, C] with B renamed to D: the insert at index 1 gives [A,
    /// D, B, C], and removing B leaves [A, D, C].
    /// </summary>
    public override void UpdateGuids(GuidChangedEventArgs e)
    {
      base.UpdateGuids(e);
      if (!this.revealorder.Contains(e.OldGuid))
        return;
      int index = this.revealorder.IndexOf(e.OldGuid);
      this.revealorder.Insert(index, e.NewGuid);
      this.revealorder.Remove(e.OldGuid);
    }

   

  

    /// <summary>
    /// Builds a condition that is true once any drag item on the slide has been dragged. It ORs
    /// together checks that each item's ItemWasDragged variable equals true. Items whose shape is
    /// missing from the slide add no comparison. The foreach assumes every choice is a free-form
    /// choice; any other type would make the cast throw.
    /// </summary>
    protected override bwCondition GetValidCondition(ITrigger itrigger)
    {
      bwOr andCondition = new bwOr();
      foreach (IInteractionFreeFormChoice choice in this.Choices)
      {
        IShape shape = this.Slide.GetShape(choice.ShapeGuid);
        if (shape != null)
        {
          string relativeKey = itrigger.GetRelativeKey((ICollectionItem) shape, (object) this.Slide);
          andCondition.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeKey, Draggedvar), eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);
        }
      }
      return new bwCondition((bwConditionStatement) andCondition);
    }

    /// <summary>
    /// Published to the player and LMS as a matching interaction.
    /// </summary>
    public override eInteractionType PublishInteractionType
    {
      get => eInteractionType.matching;
    }

    /// <summary>
    /// Lets the base class run for its effects, then returns null, so callers get no stage object
    /// from this interaction itself.
    /// </summary>
    public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
    {
      base.GetStageObject(service, slidebase);
      return (bwStageObject) null;
    }

    /// <summary>
    /// Resolves the drag/drop settings for one shape. When the shape carries its own drag-drop
    /// properties and the project supports triggers, its snap location and return flag win over the
    /// interaction-wide values. Snap always comes from the interaction. Example: a shape with its
    /// own DragReturn false still gets Snap = snapToTargets.
    /// </summary>
    public static IDragDropProperties GetDragDropProperties(
      IShape shape,
      DragDropSnapLocation snapLocation,
      bool snapToTargets,
      bool returnToStartPoint)
    {
      return (IDragDropProperties) new DragDropProperties()
      {
        SnapLocation = shape.HasDragDropProperties && ProjectRules.SupportsTriggers ? shape.DragDropProperties.SnapLocation : snapLocation,
        Snap = snapToTargets,
        DragReturn = shape.HasDragDropProperties && ProjectRules.SupportsTriggers ? shape.DragDropProperties.DragReturn : returnToStartPoint
      };
    }

    /// <summary>
    /// Shuffling uses the base class's default shape set.
    /// </summary>
    protected override List<IShape> GetShuffleShapes() => this.GetDefaultShuffleShapes();

    /// <summary>
    /// With DelayFeedback on, extends the base submit action so each drag item switches to its
    /// correct or incorrect state only at submit time. The result is null when the base action is
    /// not an if/then, and any nested actions are dropped with it.
    /// </summary>
    public override bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
    {
      bwActIfThen bwActIfThen = base.GetSubmitAction(itrigger, relativePath) as bwActIfThen;
      if (DelayFeedback)
      {
        // These flags are interaction-wide. If any drag item has a state named "Drop Correct" or
        // "Drop Incorrect", the matching action group is run for every pair below.
        bool hasCorrectState = false;
        bool hasIncorrectState = false;
        foreach (IInteractionFreeFormChoice choice in this.Choices)
        {
          IShape shape = this.Slide.GetShape(choice.ShapeGuid);
          if (shape != null)
          {
            foreach (IShapeState state in (IEnumerable<IShapeState>) shape.States)
            {
              if (state.Name == "Drop Correct")
                hasCorrectState = true;
              else if (state.Name == "Drop Incorrect")
                hasIncorrectState = true;
            }
          }
        }
        // For each pair with both shapes on the slide: if the drag item's DropTargetId property
        // equals the target's UniqueKey, run the correct-state group, otherwise run the incorrect
        // one. The check is nested in the base action's then-branch.
        foreach (IInteractionFreeFormChoice choice in this.Choices)
        {
          IShape shape1 = this.Slide.GetShape(choice.ShapeGuid);
          IShape shape2 = this.Slide.GetShape(choice.MatchShapeGuid);
          if (shape1 != null && shape2 != null)
          {
            string path1 = PlayerUtils.BuildPath(relativePath, this.Slide.GetRelativeKey((ICollectionItem) shape1, (object) this.Slide));
            bwActIfThen elseActions = new bwActIfThen(new bwCondition((bwConditionStatement) new bwCompare(eCompareOp.eq, shape2.UniqueKey, eValueType.str, PlayerUtils.BuildPath(path1, "DropTargetId"), eValueType.property)));
            string path2 = PlayerUtils.BuildPath(relativePath, this.Slide.GetRelativeKey((ICollectionItem) shape1, (object) this.Slide));
            if (hasCorrectState)
              elseActions.AddThenAction((bwAction) new bwActExeActionGroup(PlayerUtils.BuildPath(path2, "ActGrpSetDropCorrectState")));
            if (hasIncorrectState)
              elseActions.AddElseAction((bwAction) new bwActExeActionGroup(PlayerUtils.BuildPath(path2, "ActGrpSetDropIncorrectState")));
            if (bwActIfThen != null)
              bwActIfThen.AddThenAction((bwAction) elseActions);
          }
        }
      }
      return (bwAction) bwActIfThen;
    }

    /// <summary>
    /// Writes drag/drop behaviour onto the published stage objects. Drag items and targets receive
    /// matching drop ids; each drag item records when it has been dragged and switches states on
    /// drop or at submit. When one-at-a-time reveal is on, each item's show action is moved onto
    /// the previous item's drag-connect event.
    /// </summary>
    protected override void OnSlideBaseWrite(bwSlideBase slideBase)
    {
      base.OnSlideBaseWrite(slideBase);
      bwSlideBase bwSlideBase = slideBase;
      if (bwSlideBase == null)
        return;
      // All drag items and targets normally share one drop id derived from the interaction. With
      // return-to-start in OutsideDropTarget mode, each choice gets its own id instead, so a drag
      // item fits only its own target. That id is assigned before the choice's drag item and
      // target are processed.
      string dropId = "_drop_" + this.UniqueKey;
      foreach (IInteractionFreeFormChoice choice in this.Choices)
      {
        if (this.ReturnToStartPoint && this.ReturnMode == DragDropReturnMode.OutsideDropTarget)
          dropId = "_drop_" + choice.UniqueKey;
        IShape shape1 = this.Slide.GetShape(choice.ShapeGuid);
        IShape shape2 = this.Slide.GetShape(choice.MatchShapeGuid);
        if (shape1 != null)
        {
          bwStageObject bwStageObject = bwSlideBase.FindObject(shape1.UniqueKey);
          if (bwStageObject != null)
          {
            // Stage objects may have no drag-drop settings yet; one is created so the flags below
            // have somewhere to go.
            if (bwStageObject.DragDropProperties == null)
              bwStageObject.DragDropProperties = new bwDragDropProperties();
            bwDragDropProperties dragDropProperties = bwStageObject.DragDropProperties;
            dragDropProperties.DragEnabled = true;
            dragDropProperties.DragReturn = this.ReturnToStartPoint;
            IDragDropProperties dragDropProperties1 = DragDropInteraction.GetDragDropProperties(shape1, this.SnapLocation, this.SnapToTargets, this.ReturnToStartPoint);
            TriggerPublish.SetDragDropProperties((bwObject) bwStageObject, dragDropProperties, shape1, dragDropProperties1);
            dragDropProperties.AddDragDropId(dropId);
            dragDropProperties.AddDragOverId(dropId);
            ((bwObject) bwStageObject).AddVariable("ItemWasDragged", eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(false), true);
            bwEvtDragStart bwEvtDragStart = new bwEvtDragStart();
            bwActAdjustVar bwActAdjustVar = new bwActAdjustVar("ItemWasDragged", eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true));
            ((bwEvent) bwEvtDragStart).AddAction((bwAction) bwActAdjustVar);
            ((bwObject) bwStageObject).AddEvent((bwEvent) bwEvtDragStart);
            if (shape2 != null)
            {
              bwStageObject bwStageObject1 = bwSlideBase.FindObject(shape2.UniqueKey);
              // Resume is set on each drop target that has a stage object.
              if (bwStageObject1 != null)
                bwStageObject1.Resume = true;
              // State feedback is wired only when the drag item's stage object already has the
              // set-state action groups. If it has neither group, no drag-end, disconnect or
              // submit wiring is added.
              bool hasCorrectState = ((bwObject) bwStageObject).FindActionGroup("ActGrpSetDropCorrectState") != null;
              bool hasIncorrectState = ((bwObject) bwStageObject).FindActionGroup("ActGrpSetDropIncorrectState") != null;
              if (hasCorrectState | hasIncorrectState)
              {
                // Delayed feedback adds the correct/incorrect check to the slide's submit event,
                // where true asks FindEvent to supply the event. Immediate feedback instead runs
                // the check on drag end, from both the slide and the item.
                if (this.DelayFeedback)
                {
                  bwEvent evt = ((bwObject) bwSlideBase).FindEvent(typeof (bwEvtSubmitSlide), true);
                  string relativeKey = this.Slide.GetRelativeKey((ICollectionItem) shape1, (object) this.Slide);
                  bwActIfThen bwActIfThen = new bwActIfThen(new bwCondition((bwConditionStatement) new bwCompare(eCompareOp.eq, shape2.UniqueKey, eValueType.str, PlayerUtils.BuildPath(relativeKey, "DropTargetId"), eValueType.property)));
                  if (hasCorrectState)
                    bwActIfThen.AddThenAction((bwAction) new bwActExeActionGroup(PlayerUtils.BuildPath(shape1.UniqueKey, "ActGrpSetDropCorrectState")));
                  if (hasIncorrectState)
                    bwActIfThen.AddElseAction((bwAction) new bwActExeActionGroup(PlayerUtils.BuildPath(shape1.UniqueKey, "ActGrpSetDropIncorrectState")));
                  evt.AddAction((bwAction) bwActIfThen);
                }
                else
                {
                  ((bwObject) bwSlideBase).FindEvent(typeof (bwEvtDragEnd), true).AddAction((bwAction) this.CreateSetStateActions(shape2, hasCorrectState, hasIncorrectState));
                  ((bwObject) bwStageObject).FindEvent(typeof (bwEvtDragEnd), true).AddAction((bwAction) this.CreateSetStateActions(shape2, hasCorrectState, hasIncorrectState));
                  // When the item is pulled off a target, its drop-correct flag and, if present,
                  // its drop-incorrect flag are cleared. The player's set-states group then runs
                  // for the item. Groups address these variables and the group through their
                  // children.
                  bwEvtDragDisconnect bwEvtDragDisconnect = new bwEvtDragDisconnect();
                  string variablePrefix = string.Empty;
                  if (bwStageObject is bwObjGroup)
                    variablePrefix = "_children.";
                 
                  if (hasCorrectState)
                  {
                    bwActAdjustVar bwActAdjustVar1 = new bwActAdjustVar(variablePrefix + "_dropcorrect", eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false));
                    bwEvtDragDisconnect.AddAction((bwAction) bwActAdjustVar1);
                  }
                  if (hasIncorrectState)
                  {
                    bwActIfThen bwActIfThen = new bwActIfThen()
                    {
                      Condition = new bwCondition((bwConditionStatement) new bwVarExists(variablePrefix + "_dropincorrect", eValueType.str))
                    };
                    bwActAdjustVar bwActAdjustVar2 = new bwActAdjustVar(variablePrefix + "_dropincorrect", eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false));
                    bwActIfThen.AddThenAction((bwAction) bwActAdjustVar2);
                    bwEvtDragDisconnect.AddAction((bwAction) bwActIfThen);
                  }
                  string stateName = PlayerUtils.BuildPath("_player", "_setstates");
                  string player = variablePrefix == string.Empty ? "_this" : "_children";
                  bwEvtDragDisconnect.AddAction((bwAction) new bwActExeActionGroup(stateName, eValueType.str, player));
                  ((bwObject) bwStageObject).AddEvent((bwEvent) bwEvtDragDisconnect);
                }
              }
            }
          }
        }
        // Target side: drops and drag-over are enabled. MultiDrop is the inverse of
        // AllowOnlyOneDropItem, so turning that option on makes a target accept a single item.
        if (shape2 != null)
        {
          bwStageObject bwStageObject = bwSlideBase.FindObject(shape2.UniqueKey);
          if (bwStageObject != null)
          {
            if (bwStageObject.DragDropProperties == null)
              bwStageObject.DragDropProperties = new bwDragDropProperties();
            bwDragDropProperties dragDropProperties = bwStageObject.DragDropProperties;
            dragDropProperties.DropEnabled = true;
            dragDropProperties.DragOverEnabled = true;
            dragDropProperties.MultiDrop = !this.AllowOnlyOneDropItem;
            IDragDropProperties dragDropProperties1 = DragDropInteraction.GetDragDropProperties(shape2, this.SnapLocation, this.SnapToTargets, this.ReturnToStartPoint);
            TriggerPublish.SetDragDropProperties((bwObject) bwStageObject, dragDropProperties, shape2, dragDropProperties1);
            dragDropProperties.AddDragDropId(dropId);
            dragDropProperties.AddDragOverId(dropId);
          }
        }
      }
      // Chains reveals along RevealOrder. The first item found on the slide keeps its own timeline
      // show. Every later item's timeline show action is removed and placed on the previous item's
      // drag-connect event, retargeted to the later item. Example: order [A, B, C] shows A at the
      // start; connecting A reveals B, and connecting B reveals C.
      if (this.RevealDragOneAtTime)
      {
        int num = 0;
        IShape shape = (IShape) null;
        foreach (Guid id in (IEnumerable<Guid>) this.RevealOrder)
        {
          IShape shape3 = this.Slide.GetShape(id);
          if (shape3 != null)
          {
            bwStageObject bwStageObject = bwSlideBase.FindObject(shape3.UniqueKey);
            if (bwStageObject != null)
            {
              bwActShow show = (bwActShow) null;
              // num counts ids whose shape exists, so a missing leading id does not count as the
              // first item. The next existing item then keeps its timeline show.
              if (num > 0)
              {
                foreach (bwEvtTimeline evtTimeline in bwSlideBase.Timeline.Events)
                {
                  foreach (bwAction action in evtTimeline.Actions.Actions)
                  {
                    if (action is bwActShow bwActShow && bwActShow.ObjectRef != (bwValueRef) null && bwActShow.ObjectRef.Value == bwStageObject.Id)
                    {
                      show = bwActShow;
                      evtTimeline.Actions.Actions.Remove((bwAction) bwActShow);
                      break;
                    }
                  }
                }
              }
              if (shape != null)
              {
                bwStageObject bwStageObject1 = bwSlideBase.FindObject(shape.UniqueKey);
                if (bwStageObject1 != null)
                {
                  bwEvent bwEvent = ((bwObject) bwStageObject1).FindEvent(typeof (bwEvtDragConnect), true);
                  // If no timeline show was found for this item, a new show action is created for
                  // the previous item's drag-connect event.
                  if (show == null)
                    bwEvent.AddAction((bwAction) new bwActShow(shape.GetRelativeKey((ICollectionItem) shape3, (object) this.Slide), eValueType.str));
                  else
                  {
                    show.ObjectRef.Value = shape.GetRelativeKey((ICollectionItem) shape3, (object) this.Slide);
                    bwEvent.AddAction((bwAction) show);
                  }
                }
              }
            }
            ++num;
          }
          // Updated even when the shape is missing, so an item after a missing one has no previous
          // item and gets no reveal wiring.
          shape = shape3;
        }
      }
    }

    /// <summary>
    /// Adds one evaluation pair linking "statements.&lt;id&gt;" to "choices.&lt;id&gt;". An empty
    /// statement id adds nothing. The answer's Evaluate block is created on first use.
    /// </summary>
    public override void PublishAddEvaluationPairs(
      string choiceId,
      string statementId,
      bwAnswer answer)
    {
      if (!(statementId != string.Empty))
        return;
      answer.Evaluate = answer.Evaluate ?? new bwEvaluate();
      answer.Evaluate.AddStatement((bwEvalStatement) new bwEvalStatementPair("statements." + statementId, "choices." + choiceId));
    }

    /// <summary>
    /// Builds the immediate-feedback check. The target's relative key is compared with
    /// DropTargetId, and the action group names are unqualified, so both refer to whichever
    /// object's event runs the action.
    /// </summary>
    private bwActIfThen CreateSetStateActions(
      IShape dropTargetShape,
      bool hasCorrectState,
      bool hasIncorrectState)
    {
      bwActIfThen bwActIfThen = new bwActIfThen(new bwCondition((bwConditionStatement) new bwCompare(eCompareOp.eq, this.Slide.GetRelativeKey((ICollectionItem) dropTargetShape, (object) this.Slide), eValueType.str, "DropTargetId", eValueType.property)));
      if (hasCorrectState)
        bwActIfThen.AddThenAction((bwAction) new bwActExeActionGroup("ActGrpSetDropCorrectState"));
      if (hasIncorrectState)
        bwActIfThen.AddElseAction((bwAction) new bwActExeActionGroup("ActGrpSetDropIncorrectState"));
      return bwActIfThen;
    }

    /// <summary>
    /// Builds the text reported for a shape. The name is prefixed with the display name when that
    /// is present and different. Line breaks are removed, not replaced with spaces. Example: Name
    /// "Rect 1" with DisplayName "Big\r\nApple" gives "BigApple - Rect 1".
    /// </summary>
    private string GetLmsText(IShape shape)
    {
      string lmsText = shape.Name;
      if (!string.IsNullOrEmpty(shape.DisplayName) && shape.DisplayName != lmsText)
        lmsText = shape.DisplayName + " - " + lmsText;
      string withoutReturns = lmsText.Replace("\r", "");
      string singleLine = withoutReturns.Replace("\n", "");
      return singleLine;
    }

    /// <summary>
    /// Registers one drag item/target pair on the published interaction. Both ids are reset to
    /// empty first; the caller treats an empty id as "no evaluation pair". Choices and statements
    /// are added only if their id is not already present, so repeated calls for the same shapes add
    /// no duplicates.
    /// </summary>
    private void PublishAddChoice(
      bwInteraction interactionobj,
      IShape dragShape,
      IShape dropShape,
      ref string choiceId,
      ref string statementId)
    {
      choiceId = string.Empty;
      statementId = string.Empty;
      if (dragShape != null)
      {
        choiceId = this.ChoiceIdFromShape(dragShape);
        if (interactionobj.FindChoice(choiceId) == null)
          interactionobj.AddChoice(choiceId, this.GetLmsText(dragShape));
      }
      if (dropShape != null)
      {
        statementId = this.StatementIdFromShape(dropShape);
        string id = statementId;
        bwInteractionData bwInteractionData = (bwInteractionData) null;
        if (interactionobj.Statements != null)
          bwInteractionData = interactionobj.Statements.Find((Predicate<bwInteractionData>) (obj => obj.Id == id));
        // A statement is added only when there is also a drag item. A target without a drag item
        // still sets statementId, but it gets no statement or response.
        if (bwInteractionData == null && dragShape != null)
          interactionobj.AddStatement(statementId, this.GetLmsText(dropShape));
        if (dragShape != null)
          this.AddResponseDef(interactionobj, dragShape, dropShape, choiceId, statementId);
      }
      else
      {
        // A drag item with no target is given responses against every distinct target used by any
        // choice. Its statementId stays empty, so it adds no evaluation pair.
        if (dragShape == null)
          return;
        IList<IScoringDataProvider> choices = this.Choices;
        List<IShape> shapeList = new List<IShape>();
        for (int index = 0; index < choices.Count; ++index)
        {
          IInteractionFreeFormChoice interactionFreeFormChoice = choices[index] as IInteractionFreeFormChoice;
          if (interactionFreeFormChoice != null)
          {
            IShape shape = this.Slide.GetShape(interactionFreeFormChoice.MatchShapeGuid);
            if (shape != null && !shapeList.Contains(shape))
            {
              string str = this.StatementIdFromShape(shape);
              this.AddResponseDef(interactionobj, dragShape, shape, choiceId, str);
              shapeList.Add(shape);
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds a response rule: when the drag item's DropTargetId equals the target's UniqueKey,
    /// record the statement/choice pair. The ids are prefixed before the duplicate scan so they
    /// compare with the stored form. An existing pair for the same interaction, statement and
    /// choice makes this a no-op.
    /// </summary>
    private void AddResponseDef(
      bwInteraction interactionobj,
      IShape dragShape,
      IShape dropShape,
      string choiceId,
      string statementId)
    {
      string relativeKey = this.Slide.GetRelativeKey((ICollectionItem) dragShape, (object) this.Slide);
      string uniqueKey = dropShape.UniqueKey;
      bwActIfThen bwActIfThen = new bwActIfThen(new bwCondition((bwConditionStatement) new bwCompare(eCompareOp.eq, uniqueKey, eValueType.str, PlayerUtils.BuildPath(relativeKey, "DropTargetId"), eValueType.property)));
      statementId = "statements." + statementId;
      choiceId = "choices." + choiceId;
      bwActIfThen.AddThenAction((bwAction) new bwActAddPairResponse(interactionobj.Id, statementId, choiceId, eValueType.str, eValueType.str));
      // With no actions in the response definition yet there is nothing to compare, and the rule
      // is added directly.
      if (interactionobj.ResponseDefinition.Actions != null)
      {
        foreach (bwActIfThen bwActIfThen1 in interactionobj.ResponseDefinition.Actions.Actions.FindAll((Predicate<bwAction>) (action => action is bwActIfThen)))
        {
          foreach (bwActAddPairResponse actAddPairResponse in bwActIfThen1.ThenActions.Actions.FindAll((Predicate<bwAction>) (action => action is bwActAddPairResponse)))
          {
            if (actAddPairResponse.InteractionId == interactionobj.Id && actAddPairResponse.ValueA == statementId && actAddPairResponse.ValueB == choiceId)
              return;
          }
        }
      }
      interactionobj.ResponseDefinition.AddAction((bwAction) bwActIfThen);
    }

    /// <summary>
    /// Publishes all choices. Each choice first publishes its own pair, and those ids feed the
    /// evaluation. The same drag item is then paired, for responses only, with the target of every
    /// choice that has a different drag item. Example: (A→X), (B→Y): A's pass records A/X for
    /// evaluation and A/Y as a response; B's pass records B/Y and B/X.
    /// </summary>
    public override void PublishAddChoicesCore(
      IPlayerService service,
      bwSlide slide,
      bwInteraction interactionobj,
      bwStageObject stageObj)
    {
      List<IScoringDataProvider> list = this.Choices.ToList<IScoringDataProvider>();
      bwAnswer answer = (bwAnswer) null;
      string choiceId = "-1";
      string statementId = "-1";
      for (int index = 0; index < list.Count; ++index)
      {
        IScoringDataProvider choice = list[index];
        if (choice is IInteractionFreeFormChoice choice1)
        {
          IShape shape1 = this.Slide.GetShape(choice1.ShapeGuid);
          IShape shape2 = this.Slide.GetShape(choice1.MatchShapeGuid);
          this.PublishAddChoice(interactionobj, shape1, shape2, ref choiceId, ref statementId);
          if (shape1 != null)
          {
            foreach (IInteractionFreeFormChoice dataProvider in list.FindAll((Predicate<IScoringDataProvider>)
            (c => c is IInteractionFreeFormChoice interactionFreeFormChoice && interactionFreeFormChoice.ShapeGuid != choice1.ShapeGuid)))
            {
              // Throwaway ids, so the cross pairs never reach PublishAddEvaluationPairs.
              string statementId1 = "-1";
              string choiceId1 = "-1";
              IShape shape3 = this.Slide.GetShape(dataProvider.MatchShapeGuid);
              this.PublishAddChoice(interactionobj, shape1, shape3, ref choiceId1, ref statementId1);
            }
          }
        }
        // The instance returned here is not kept.
        list[index].GetScoringDataInstance();
        // A single answer is shared by all choices. It is worth zero points when scoring is off,
        // otherwise MaxPoints.
        if (answer == null)
        {
          eStatusType statusType = eStatusType.neutral;
          if (this.IsSurvey)
            statusType = eStatusType.neutral;
          answer = this.PublishAddAnswer(interactionobj, this.ScoreType == InteractionScoreType.None ? 0 : this.MaxPoints, statusType, this.UniqueKey);
        }
        if (choiceId != string.Empty && statementId != string.Empty)
          this.PublishAddEvaluationPairs(choiceId, statementId, answer);
        // Variable adjustment and feedback are attached only once, on the first pass. Without a
        // correct-feedback subslide, the answer's actions resume and branch on the evaluation
        // result.
        if (index == 0)
        {
          this.AdjustVars(answer, slide, this.MaxPoints, eStatusType.neutral);
          if (this.IsSurvey)
          {
            this.AddSurveyFeedback(answer, slide);
          }
          else
          {
            if (this.CorrectFeedbackSubslideForPublish == null)
            {
              if (answer.Actions == null)
                answer.Actions = new bwActionList();
              this.ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, true);
            }
            else
              this.AddFeedBack(answer, this.CorrectFeedbackSubslideForPublish, slide, true);
          }
        }
      }
    }

    /// <summary>
    /// Writes the options into a "dragDrop" child element. The reveal order becomes an "order"
    /// element holding one "g" element per guid, and ReadXElement reads the same names back.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
      XElement xelement = base.CreateXElement(writer);
      xelement.Add((object) new XElement((XName) "dragDrop", (object) new XAttribute((XName) "snapTarget", (object) this.snaptotargets), (object) new XAttribute((XName) "returnStart", (object) this.returntostartpoint), (object) new XAttribute((XName) "revealDrag", (object) this.revealdragoneattime), (object) EnumValue.ToXAttribute<DragDropSnapLocation>((XName) "snapLoc", this.snaplocation), (object) new XAttribute((XName) "onlyOne", (object) this.allowonlyonedropitem), (object) new XAttribute((XName) "delay", (object) this.delayFeedback), (object) this.revealorder.CreateXElement<Guid>((XName) "order", (Func<Guid, XElement>) (item => new XElement((XName) "g", (object) item))), (object) EnumValue.ToXAttribute<DragDropReturnMode>((XName) "returnMode", this.returnmode)));
      return xelement;
    }

    /// <summary>
    /// Without a "dragDrop" child the fields keep their current values. When the child is present,
    /// the explicit bool casts need each boolean attribute, since casting a missing XAttribute to
    /// bool throws.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
      base.ReadXElement(xelement, context);
      XElement xelement1 = xelement.Element((XName) "dragDrop");
      if (xelement1 == null)
        return;
      this.snaptotargets = (bool) xelement1.Attribute((XName) "snapTarget");
      this.returntostartpoint = (bool) xelement1.Attribute((XName) "returnStart");
      this.revealdragoneattime = (bool) xelement1.Attribute((XName) "revealDrag");
      this.snaplocation = xelement1.Attribute<DragDropSnapLocation>((XName) "snapLoc");
      this.allowonlyonedropitem = (bool) xelement1.Attribute((XName) "onlyOne");
      this.delayFeedback = (bool) xelement1.Attribute((XName) "delay");
      this.revealorder = xelement1.Element((XName) "order").ToList<Guid>((Func<XElement, Guid>) (item => (Guid) item));
      this.returnmode = xelement1.Attribute<DragDropReturnMode>((XName) "returnMode");
    }



    /// <summary>
    /// Key names here must match those tested in SetObjectData. The two enums and the reveal order
    /// list are stored as objects.
    /// </summary>
    public override void GetObjectData(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue(nameof (snaptotargets), this.snaptotargets);
      info.AddValue("returntostartpoint", this.returntostartpoint);
      info.AddValue("revealdragoneattime", this.revealdragoneattime);
      info.AddValue(nameof (snaplocation), (object) this.snaplocation);
      info.AddValue("allowonlyonedropitem", this.allowonlyonedropitem);
      info.AddValue("delayFeedback", this.delayFeedback);
      info.AddValue("revealorder", (object) this.revealorder);
      info.AddValue("returnmode", (object) this.returnmode);
    }

    /// <summary>
    /// Called once per serialized entry and returns true when some handler consumed it. The base
    /// class gets the first chance, then the boolean fields, then the list and enums, which are
    /// recognised by a non-null value under their key.
    /// </summary>
    protected override bool SetObjectData(
      System.Runtime.Serialization.SerializationEntry entry,
      System.Runtime.Serialization.IFormatterConverter c,
      System.Runtime.Serialization.StreamingContext context)
    {
      if (base.SetObjectData(entry, c, context) || Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, nameof (snaptotargets), ref this.snaptotargets) || Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "returntostartpoint", ref this.returntostartpoint) || Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "revealdragoneattime", ref this.revealdragoneattime) || Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "allowonlyonedropitem", ref this.allowonlyonedropitem) || Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "delayFeedback", ref this.delayFeedback))
        return true;
      object revealOrderValue;
      if ((revealOrderValue = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "revealorder")) != null)
      {
        this.revealorder = (List<Guid>) revealOrderValue;
        return true;
      }
      object snapLocationValue;
      if ((snapLocationValue = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "snaplocation")) != null)
      {
        this.snaplocation = (DragDropSnapLocation) snapLocationValue;
        return true;
      }
      object returnModeValue;
      if ((returnModeValue = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "returnmode")) != null)
      {
        this.returnmode = (DragDropReturnMode) returnModeValue;
        return true;
      }
      return false;
    }
  }
