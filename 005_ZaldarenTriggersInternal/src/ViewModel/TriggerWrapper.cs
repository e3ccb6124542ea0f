/*
 * Presents a design-layer trigger and its TriggerData as the view-model ITrigger the trigger
 * editor works with. Most setters compare the new value with Data, write it, and then call
 * Changed. Changed clears the cached descriptions, notifies the project about LegacyTrigger and
 * marks the project dirty. SetAction and SetSourceObjectGuid make several writes in one step. They
 * hold back notifications while doing so, either with the suspendChanged flag or by suspending
 * project events, and call Changed once in a finally block. Clone gives a second wrapper over the
 * same legacy trigger but with its own Data, which ApplyData can copy back into the legacy
 * trigger. Equality and hashing follow LegacyTrigger only, never Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Model.Player;
using Zaldaren.Utility;

namespace Zaldaren.Triggers.Internal.ViewModel
{
  /// <summary>
  /// Equality is by wrapped legacy trigger, so a clone and its source compare equal even when their
  /// Data objects differ.
  /// </summary>
  internal sealed class TriggerWrapper : ITrigger, IEquatable<ITrigger>
  {
    /// <summary>
    /// The hyperlink arguments default to null; a null hyperlinkOwner leaves LegacyITrigger with
    /// only the trigger's own ITrigger, and a null hyperlinkText makes HyperlinkTriggerText read
    /// the link text from the trigger.
    /// </summary>
    public delegate ITrigger Factory(Zaldaren.Design.Triggers.Trigger trigger, Design.Triggers.ITrigger hyperlinkOwner = null, string hyperlinkText = null);

    /// <summary>
    /// Set only inside SetAction, so the Action and CustomActionName setters it calls return from
    /// Changed early and the single Changed in its finally block does the notification.
    /// </summary>
    bool suspendChanged;

    /// <summary>
    /// Raised only when the IDisposable returned by BeginUpdate is disposed; no property setter
    /// raises it.
    /// </summary>
    public event EventHandler Updated;

    readonly TriggerDescription.Factory triggerDescriptionFactory;
    readonly ITriggerObjectFactory triggerObjectFactory;
    readonly IProjectProvider projectProvider;
    readonly IShapeService shapeService;
    readonly ActionTransitions actionTransitions;
    readonly Design.Triggers.ITrigger hyperlinkOwner;
    readonly string intendedHyperlinkText;

    public Zaldaren.Design.Triggers.Trigger LegacyTrigger { get; private set; }
    /// <summary>
    /// Falls back to the hyperlink owner when the legacy trigger exposes no ITrigger of its own;
    /// owner guid, shapes, root slide and supported events and actions all come from this object.
    /// </summary>
    public Zaldaren.Design.Triggers.ITrigger LegacyITrigger {  get { return LegacyTrigger.ITrigger ?? hyperlinkOwner; } }
    /// <summary>
    /// Starts as the legacy trigger's own data object, but the private constructor swaps in a
    /// separate copy, so Data and LegacyTrigger.Data are not always the same object; ApplyData and
    /// ReplaceLegacyTrigger bind it back to LegacyTrigger.Data.
    /// </summary>
    public Zaldaren.Design.Triggers.TriggerData Data { get; private set; }

    /// <summary>
    /// RandomMin and RandomMax pass straight to Data and, unlike the other setters, never call Changed().
    /// </summary>
    public int RandomMin { get { return Data.RandomMin; } set { Data.RandomMin = value; } }
    public int RandomMax { get { return Data.RandomMax; } set { Data.RandomMax = value; } }
    public bool UseRandom { get { return Data.UseRandom; } set { if (Data.UseRandom == value) { return; } Data.UseRandom = value; Changed(); } }

    /// <summary>
    /// Description cache keyed by grouping, filled lazily by GetDescription and emptied by every
    /// Changed that is not suspended.
    /// </summary>
    readonly IDictionary<Grouping, ITriggerDescription> descriptions = new Dictionary<Grouping, ITriggerDescription>();

    public TriggerWrapper(
      Design.Triggers.Trigger trigger, 
      Design.Triggers.ITrigger hyperlinkOwner,
      string hyperlinkText,
      TriggerDescription.Factory triggerDescriptionFactory,
      ITriggerObjectFactory triggerObjectFactory, 
      IProjectProvider projectProvider,
      IShapeService shapeService, 
      ActionTransitions actionTransitions)
    {
      LegacyTrigger = trigger;
      this.hyperlinkOwner = hyperlinkOwner;
      this.intendedHyperlinkText = hyperlinkText;
      // At this point Data and LegacyTrigger.Data are the same object, so edits through this
      // wrapper change the legacy trigger directly.
      this.Data = trigger.Data;              
      this.triggerDescriptionFactory = triggerDescriptionFactory;
      this.triggerObjectFactory = triggerObjectFactory;
      this.projectProvider = projectProvider;
      this.shapeService = shapeService;
      this.actionTransitions = actionTransitions;
    }

    TriggerWrapper(
      Design.Triggers.Trigger trigger,
      Design.Triggers.TriggerData triggerData,
      Design.Triggers.ITrigger hyperlinkOwner,
      string hyperlinkText,
      TriggerDescription.Factory triggerDescriptionFactory,
      ITriggerObjectFactory triggerObjectFactory,
      IProjectProvider projectProvider,
      IShapeService shapeService,
      ActionTransitions actionTransitions)
      : this(trigger, hyperlinkOwner, hyperlinkText, triggerDescriptionFactory, triggerObjectFactory, projectProvider, shapeService, actionTransitions)
    {
      // Overrides the Data that the chained public constructor set to trigger.Data, which lets
      // Clone hand in a separate TriggerData.
      Data = triggerData;
    }

    /// <summary>
    /// Central notification for property edits; while suspendChanged is true it does nothing at
    /// all, so the description cache is not cleared either.
    /// </summary>
    void Changed()
    {
      if (suspendChanged)
      {
        return;
      }

      // Cleared before notifying so any later GetDescription builds a new description from the
      // changed data instead of returning a stale one.
      descriptions.Clear();
      projectProvider.Project.NotifyTriggerChanged(LegacyTrigger);
      projectProvider.Project.MakeDirty(false);
    }

    #region ITrigger

    /// <summary>
    /// The checks run in a fixed order: navigation kinds first, then the multi-object events, then
    /// the owner's guid. A trigger that is both a next trigger and an OnClicksOutSide trigger
    /// therefore reports the next-button guid.
    /// </summary>
    public Guid SourceObjectGuid
    {
      get
      {
        if (IsNextTrigger)
        {
          return Zaldaren.Design.Triggers.TriggerCollection.nextbuttonTriggerGuid;
        }

        if (IsPreviousTrigger)
        {
          return Zaldaren.Design.Triggers.TriggerCollection.PrevButtonTriggerGuid;
        }

        if (IsSubmitTrigger)
        {
          return Zaldaren.Design.Triggers.TriggerCollection.submitbuttonTriggerGuid;
        }

        if (OnStringEvent == "OnClicksOutSide")
        {
          // Folds the object guids into one value starting from Guid.Empty, so an empty list
          // yields Guid.Empty.
          return ClickOutSideObjectGuids.Aggregate(Guid.Empty, (accumulator, guid) => accumulator.Xor(guid));
        }

        if (OnStringEvent == "OnStateChange")
        {
          return StatesObjectsGuids.Aggregate(Guid.Empty, (accumulator, guid) => accumulator.Xor(guid));
        }

        // Ordinary case: the guid of the owning shape, slide or hyperlink owner.
        return LegacyITrigger.Guid;
      }

      // The setter does more than store a value: SetSourceObjectGuid attaches the legacy trigger
      // to a new owner.
      set { SetSourceObjectGuid(value); }
    }

    public Zaldaren.Design.Triggers.Action Action
    {
      // The action is stored by enum name in Data.ActionName and resolved through TriggerActions
      // on every read.
      get { return TriggerActions.FindByName(Data.ActionName).Action; }

      set
      {
        // Compares stored names rather than Action values, so a value whose name is already stored
        // returns without calling Changed.
        if (TriggerActions.FindByAction(value).EnumName == Data.ActionName)
        {
          return;
        }

        Data.ActionName = TriggerActions.FindByAction(value).EnumName;
        Changed();
      }
    }

    public Zaldaren.Design.Triggers.ActionSubType ActionSubType
    {
      get { return Data.ActionSubType; }
      set
      {
        if (Data.ActionSubType == value)
        {
          return;
        }

        Data.ActionSubType = value;
        Changed();
      }
    }

    public TriggerWizardInclude StateInclude
    {
      get { return Data.StateInclude; }
      set
      {
        if (Data.StateInclude == value)
        {
          return;
        }

        Data.StateInclude = value;
        Changed();
      }
    }

    public TriggerWizardAreNot StatesAreNot
    {
      get { return Data.StatesAreNot; }
      set
      {
        if (Data.StatesAreNot == value)
        {
          return;
        }

        Data.StatesAreNot = value;
        Changed();
      }
    }

    public bool AssignsValueToVariable
    {
      get { return LegacyITrigger.AssignsValueToVariable; }
    }

    /// <summary>
    /// Derived from two flags instead of being stored; UseVariable1 is checked first, so if both
    /// flags are true the result is Variable.
    /// </summary>
    public AssignmentType AssignmentType
    {
      get
      {
        // Example: UseVariable1 false and UseRandom false give Value; UseVariable1 false and
        // UseRandom true give Random.
        if (!UseVariable1 && !UseRandom)
        {
          return AssignmentType.Value;
        }
        if (UseVariable1)
        {
          return AssignmentType.Variable;
        }

        return AssignmentType.Random;
      }
      set
      {
        // Each case writes two properties whose setters may each call Changed, so one assignment
        // can notify the project twice.
        switch (value)
        {
          case AssignmentType.Value:
            UseVariable1 = false;
            UseRandom = false;
            break;

          case AssignmentType.Variable:
            UseVariable1 = true;
            UseRandom = false;
            break;

          case AssignmentType.Random:
            UseVariable1 = false;
            UseRandom = true;
            break;

          default: throw new ArgumentOutOfRangeException("value", value, null);
        }
      }
    }

    public bool CanEdit
    {
      // Built-in and display triggers, the fake trigger guid and disabled triggers are all
      // read-only in the editor.
      get { return LegacyTrigger.TriggerType != TriggerType.BuiltIn && LegacyTrigger.TriggerType != TriggerType.Display && LegacyTrigger.Guid != TriggerCollection.fakeTriggerGuid && Enabled; }
    }

    public bool CanDelete
    {
      // Only custom triggers can be removed; CanEdit can be true for other types that are still
      // not deletable.
      get { return LegacyTrigger.TriggerType == TriggerType.Custom; }
    }

    public Guid VariableGuid
    {
      get { return Data.VariableGuid; }
      set
      {
        if (Data.VariableGuid == value)
        {
          return;
        }

        Data.VariableGuid = value;
        Changed();
      }
    }

    public Guid Variable1Guid
    {
      get { return Data.Variable1Guid; }
      set
      {
        if (Data.Variable1Guid == value)
        {
          return;
        }

        Data.Variable1Guid = value;
        Changed();
      }
    }

    public bool BoolValue
    {
      // Write and read use the same saved form ("true" or "false") of the Data field.
      get { return Data.BoolValue == BooleanInfo.GetSaveAsString(Design.Triggers.UI.Boolean.True); }
      set
      {
        string saved = BooleanInfo.GetSaveAsString(value ? Design.Triggers.UI.Boolean.True : Design.Triggers.UI.Boolean.False);
        if (Data.BoolValue == saved)
        {
          return;
        }

        Data.BoolValue = saved;
        Changed();
      }
    }

    public string StringValue
    {
      get { return Data.VariableValue1; }
      set
      {
        if (Data.VariableValue1 == value)
        {
          return;
        }

        Data.VariableValue1 = value;
        Changed();
      }
    }

    public double DoubleValue
    {
      get { return Data.DoubleValue; }
      set
      {
        if (Data.DoubleValue == value)
        {
          return;
        }

        Data.DoubleValue = value;
        Changed();
      }
    }

    public double TimeSeconds
    {
      get { return Data.TimeSeconds; }
      set
      {
        if (Data.TimeSeconds == value)
        {
          return;
        }

        Data.TimeSeconds = value;
        Changed();
      }
    }

    public int CuePoint
    {
      get { return Data.CuePoint; }
      set
      {
        if (Data.CuePoint == value)
        {
          return;
        }

        Data.CuePoint = value;
        Changed();
      }
    }

    public bool IsCuePointValid
    {
      // A cue point of zero or below fails at once, before any scan of the slide's markers.
      get { return CuePoint > 0 && Slide.Markers.Any(marker => marker.ID.Equals(this.CuePoint)); }
    }

    public Design.Triggers.Operators VariableOperator
    {
      get { return Data.VariableOperator; }
      set
      {
        if (Data.VariableOperator == value)
        {
          return;
        }

        Data.VariableOperator = value;
        Changed();
      }
    }

    public bool UseVariable1
    {
      get { return Data.UseVariable1; }
      set
      {
        if (Data.UseVariable1 == value)
        {
          return;
        }

        Data.UseVariable1 = value;
        Changed();
      }
    }

    public Guid VariableChangeGuid
    {
      get { return Data.VariableChangeGuid; }
      set
      {
        if (Data.VariableChangeGuid == value)
        {
          return;
        }

        Data.VariableChangeGuid = value;
        Changed();
      }
    }

    public bool IsVariableChangedGuidValid
    {
      // Checks the stored variable-change guid against the legacy trigger's full variable list,
      // hidden variables included, unlike the Variables property.
      get { return LegacyTrigger.Variables.Any(variable => variable.Guid == VariableChangeGuid); }
    }

    public IEnumerable<IConditionItem> ConditionsList
    {
      get
      {
        // Each read wraps every legacy condition again, drops those IsValidCondition rejects, and
        // returns a new list.
        return LegacyTrigger.ConditionsList
                            .Select(condition => new ConditionItemWrapper(condition))
                            .Cast<IConditionItem>()
                            .Where(IsValidCondition)
                            .ToList();
      }
    }

    public IEnumerable<IVariable> Variables
    {
      // Hidden variables are left out, and the sequence is lazy, so every enumeration makes new
      // VariableWrapper objects.
      get { return LegacyTrigger.Variables.Where(variable => variable.VariableType != VariableType.Hidden).Select(variable => new VariableWrapper(variable)); }
    }

    public bool Enabled
    {
      get { return Data.Enabled; }
      set
      {
        if (Data.Enabled == value)
        {
          return;
        }

        Data.Enabled = value;
        Changed();
      }
    }

    public string OnStringEvent
    {
      get { return Data.OnStringEvent; }
      set
      {
        if (Data.OnStringEvent == value)
        {
          return;
        }

        Data.OnStringEvent = value;
        Changed();
      }
    }

    public Design.Triggers.TriggerEvent TriggerEvent
    {
      // Maps the stored event string to a display description through the legacy trigger, and then
      // resolves that description to a TriggerEvent.
      get { return TriggerEvents.FindEventByName(LegacyTrigger.EventDescription(Data.OnStringEvent)); }
    }

    public List<Guid> ClickOutSideObjectGuids
    {
      get { return Data.ClickOutSideObjectGuids; }
      set
      {
        // List-valued setters compare by reference, so changing the current list in place and
        // assigning the same list back does not call Changed.
        if (Data.ClickOutSideObjectGuids == value)
        {
          return;
        }

        Data.ClickOutSideObjectGuids = value;
        Changed();
      }
    }

    public List<Guid> DropObjectGuids
    {
      get { return Data.DropObjectGuids; }
      set
      {
        if (Data.DropObjectGuids == value)
        {
          return;
        }

        Data.DropObjectGuids = value;
        Changed();
      }
    }

    public Guid FrameStateGuid
    {
      get { return Data.FrameStateGuid; }
      set
      {
        if (Data.FrameStateGuid == value)
        {
          return;
        }

        Data.FrameStateGuid = value;
        Changed();
      }
    }

    public List<Guid> HoverObjectGuids
    {
      get { return Data.HoverObjectGuids; }
      set
      {
        if (Data.HoverObjectGuids == value)
        {
          return;
        }

        Data.HoverObjectGuids = value;
        Changed();
      }
    }

    public List<Guid> IntersectObjectGuids
    {
      // Returns a new list holding only guids that FindShape can resolve; guids for missing shapes
      // stay in Data, and changes to the returned list do not reach Data.
      get { return Data.IntersectObjectGuids.Where(guid => FindShape(guid) != null).ToList(); }
      set
      {
        if (Data.IntersectObjectGuids == value)
        {
          return;
        }

        Data.IntersectObjectGuids = value;
        Changed();
      }
    }

    public List<Guid> StatesObjectsGuids
    {
      get { return Data.StatesObjectsGuids; }
      set
      {
        if (Data.StatesObjectsGuids == value)
        {
          return;
        }

        Data.StatesObjectsGuids = value;
        Changed();
      }
    }

    public List<Guid> StopIntersectObjectGuids
    {
      // Filtered the same way as IntersectObjectGuids: a fresh list with unresolved shape guids
      // left out.
      get { return Data.StopIntersectObjectGuids.Where(guid => FindShape(guid) != null).ToList(); }
      set
      {
        if (Data.StopIntersectObjectGuids == value)
        {
          return;
        }

        Data.StopIntersectObjectGuids = value;
        Changed();
      }
    }

    public Guid SubmitInteractionGuid
    {
      get { return Data.SubmitInteractionGuid; }
      set
      {
        if (Data.SubmitInteractionGuid == value)
        {
          return;
        }

        Data.SubmitInteractionGuid = value;
        Changed();
      }
    }

    public Guid CustomActionGuid 
    { 
      // With no custom action record the guid reads as Guid.Empty.
      get { return Data.CustomActionData?.Guid ?? Guid.Empty; }
      set
      {
        // Without a CustomActionData record the new guid is discarded; only CustomActionName and
        // CustomActionBoolData create the record.
        if (Data.CustomActionData == null || Data.CustomActionData.Guid == value)
        {
          return;
        }

        Data.CustomActionData.Guid = value;
        Changed();
      }
    }

    public string CustomActionName 
    { 
      // Reads the custom action's enum name first, then the plain action name, then an empty
      // string, so it never returns null.
      get { return Data.CustomActionData?.EnumName ?? Data.ActionName ?? string.Empty; }
      set 
      {
        if (Data.CustomActionData?.EnumName == value)
        {
          return;
        }

        // Creates a record with an empty guid the first time a name is set, so later
        // CustomActionGuid writes are kept.
        if (Data.CustomActionData == null)
        {
          Data.CustomActionData = new CustomActionData(Guid.Empty, string.Empty);
        }

        Data.CustomActionData.EnumName = value;
        // The name is written to both places so the Action getter, which looks up ActionName,
        // stays in step with the custom record.
        Data.ActionName = value;
        Changed();
      }
    }

    public bool CustomActionBoolData 
    {
      get { return Data.CustomActionData?.BoolData ?? false; }
      set 
      {
        // The record is created before the comparison, so the first write adds a record even when
        // the value then matches and Changed is skipped.
        if (Data.CustomActionData == null)
        {
          Data.CustomActionData = new CustomActionData(Guid.Empty, string.Empty);
        }

        if (Data.CustomActionData.BoolData == value)
        {
          return;
        }

        Data.CustomActionData.BoolData = value;
        Changed();
      }
    }

    public bool IsReviewable
    {
      // The slide searched for a reviewable shape is the one whose guid is stored in
      // CustomActionGuid.
      get { return GetReviewable() != null; }
    }

    public bool ShowCorrectIncorrectInReview
    {
      get { return GetReviewable()?.ShowCorrectIncorrectInReview ?? false; }
      // Writes to the reviewable shape found by GetReviewable rather than to Data, with no
      // equality check and no Changed call; with no reviewable shape the value is ignored.
      set
      {
        var reviewable = GetReviewable();
        if (reviewable == null)
        {
          return;
        }

        reviewable.ShowCorrectIncorrectInReview = value;
      }
    }

    public string Open
    {
      get { return Data.Open; }
      set
      {
        if (Data.Open == value)
        {
          return;
        }

        Data.Open = value;
        Changed();
      }
    }

    public string Email
    {
      get { return Data.Email; }
      set
      {
        if (Data.Email == value)
        {
          return;
        }

        Data.Email = value;
        Changed();
      }
    }

    public Keys OnKeyPressData
    {
      get { return Data.OnKeyPressData; }
      set
      {
        if (Data.OnKeyPressData == value)
        {
          return;
        }

        Data.OnKeyPressData = value;
        Changed();
      }
    }

    public bool IsNavigationTrigger
    {
      // True for any of the three button kinds that SourceObjectGuid maps to a fixed button guid.
      get { return IsNextTrigger || IsPreviousTrigger || IsSubmitTrigger; }
    }

    public bool IsNextTrigger
    {
      // Both rules must hold: the data must be classed as a next trigger and must also carry the
      // next-frame action guid; the previous check below works the same way.
      get { return NavigationTriggerRules.IsNextTrigger(Data) && NavigationTriggerRules.HasNextFrameActionGuid(Data); }
    }

    public bool IsPreviousTrigger
    {
      get { return NavigationTriggerRules.IsPreviousTrigger(Data) && NavigationTriggerRules.HasPreviousFrameActionGuid(Data); }
    }

    public bool IsSubmitTrigger
    {
      get { return NavigationTriggerRules.IsSubmitButtonTrigger(Data); }
    }

    public bool IsHyperlinkTrigger
    {
      get
      {
        return LegacyTrigger is Design.Triggers.HyperLinkTrigger;
      }
    }

    public string HyperlinkTriggerText
    {
      // A hyperlink text passed at construction takes priority; with none, LegacyTrigger must be a
      // HyperLinkTrigger or the cast throws InvalidCastException.
      get { return intendedHyperlinkText ?? ((Design.Triggers.HyperLinkTrigger)LegacyTrigger).LinkText; }
    }

    public bool IsSlideTimelineTrigger
    {
      // True only when the trigger's owner is the slide itself and the event is one of the three
      // timeline events.
      get { return LegacyITrigger.Guid.Equals(Slide.Guid) && (OnStringEvent.Equals("OnTimelineEvent") || OnStringEvent.Equals("OnStart") || OnStringEvent.Equals("OnEnd")); }
    }

    public IShape TimelineShape
    {
      // Resolves the owner's guid as a shape, so this is null when the owner is the slide or any
      // other object not known as a shape.
      get { return FindShape(LegacyITrigger.Guid); }
    }

    public Guid JumpToSlideGuid
    {
      get { return Data.JumpToSlideGuid; }
      set
      {
        if (Data.JumpToSlideGuid == value)
        {
          return;
        }

        Data.JumpToSlideGuid = value;
        Changed();
      }
    }

    public Guid LightBoxSlideGuid 
    { 
      get { return Data.LightBoxSlideGuid; }
      set
      { 
        if (Data.LightBoxSlideGuid == value)
        {
          return;
        }

        Data.LightBoxSlideGuid = value;
        Changed();
      }
    }

    public bool LightBoxShowNavigation 
    { 
      get { return Data.LightBoxShowNavigation; }
      set
      { 
        if (Data.LightBoxShowNavigation == value)
        {
          return;
        }

        Data.LightBoxShowNavigation = value;
        Changed();
      }
    }

    public bool RestoreOnMouseLeave
    {
      get { return Data.RestoreOnMouseLeave; }
      set
      {
        if (Data.RestoreOnMouseLeave == value)
        {
          return;
        }

        Data.RestoreOnMouseLeave = value;
        Changed();
      }
    }

    public Guid JumpToSceneGuid
    {
      get { return Data.JumpToSceneGuid; }
      set
      {
        if (Data.JumpToSceneGuid == value)
        {
          return;
        }

        Data.JumpToSceneGuid = value;
        Changed();
      }
    }

    public Guid ShowSubSlideGuid
    {
      get { return Data.ShowSubSlideGuid; }
      set
      {
        if (Data.ShowSubSlideGuid == value)
        {
          return;
        }

        Data.ShowSubSlideGuid = value;
        Changed();
      }
    }

    public Guid HideSubSlideGuid
    {
      get { return Data.HideSubSlideGuid; }
      set
      {
        if (Data.HideSubSlideGuid == value)
        {
          return;
        }

        Data.HideSubSlideGuid = value;
        Changed();
      }
    }

    public Guid MoveShapeGuid
    {
      get { return Data.MoveShapeGuid; }
      set
      {
        if (Data.MoveShapeGuid == value)
        {
          return;
        }

        Data.MoveShapeGuid = value;
        Changed();
      }
    }

    public Guid AnimationGuid
    {
      get { return Data.AnimationGuid; }
      set
      {
        if (Data.AnimationGuid == value)
        {
          return;
        }

        Data.AnimationGuid = value;
        Changed();
      }
    }

    public IProject Project
    {
      // Each read builds a new ProjectWrapper around whatever project the provider holds at that
      // moment.
      get { return new ProjectWrapper(projectProvider.Project); }
    }

    public string SetShapeStateName
    {
      get { return Data.SetShapeStateName; }
      set
      {
        if (Data.SetShapeStateName == value)
        {
          return;
        }

        Data.SetShapeStateName = value;
        Changed();
      }
    }

    public string StateName
    {
      get { return Data.StateName; }
      set
      {
        if (Data.StateName == value)
        {
          return;
        }

        Data.StateName = value;
        Changed();
      }
    }

    public Guid SetShapeStateGuid
    {
      get { return Data.SetShapeStateGuid; }
      set
      {
        if (Data.SetShapeStateGuid == value)
        {
          return;
        }

        Data.SetShapeStateGuid = value;
        Changed();
      }
    }

    public Guid MotionPathGuid
    {
      get { return Data.MotionPathGuid; }
      set
      {
        if (Data.MotionPathGuid == value)
        {
          return;
        }

        Data.MotionPathGuid = value;
        Changed();
      }
    }

    public Guid PlaySoundGuid
    {
      get { return Data.PlaySoundGuid; }
      set
      {
        if (Data.PlaySoundGuid == value)
        {
          return;
        }

        Data.PlaySoundGuid = value;
        Changed();
      }
    }

    public Guid PauseSoundGuid
    {
      get { return Data.PauseSoundGuid; }
      set
      {
        if (Data.PauseSoundGuid == value)
        {
          return;
        }

        Data.PauseSoundGuid = value;
        Changed();
      }
    }

    public Guid StopSoundGuid
    {
      get { return Data.StopSoundGuid; }
      set
      {
        if (Data.StopSoundGuid == value)
        {
          return;
        }

        Data.StopSoundGuid = value;
        Changed();
      }
    }

    public Guid PlayVideoGuid
    {
      get { return Data.PlayVideoGuid; }
      set
      {
        if (Data.PlayVideoGuid == value)
        {
          return;
        }

        Data.PlayVideoGuid = value;
        Changed();
      }
    }

    public Guid PauseVideoGuid
    {
      get { return Data.PauseVideoGuid; }
      set
      {
        if (Data.PauseVideoGuid == value)
        {
          return;
        }

        Data.PauseVideoGuid = value;
        Changed();
      }
    }

    public Guid StopVideoGuid
    {
      get { return Data.StopVideoGuid; }
      set
      {
        if (Data.StopVideoGuid == value)
        {
          return;
        }

        Data.StopVideoGuid = value;
        Changed();
      }
    }

    public Guid PauseTimelineGuid
    {
      get { return Data.PauseTimelineGuid; }
      set
      {
        if (Data.PauseTimelineGuid == value)
        {
          return;
        }

        Data.PauseTimelineGuid = value;
        Changed();
      }
    }

    public Guid ResumeTimelineGuid
    {
      get { return Data.ResumeTimelineGuid; }
      set
      {
        if (Data.ResumeTimelineGuid == value)
        {
          return;
        }

        Data.ResumeTimelineGuid = value;
        Changed();
      }
    }

    public IEnumerable<IShape> EventSourceShapes
    {
      // Both shape lists come from TriggerObjectHelper reading this wrapper, so they reflect
      // current Data values.
      get { return TriggerObjectHelper.GetEventSourceShapes(this); }
    }

    public IEnumerable<IShape> ActionTargetShapes
    {
      get { return TriggerObjectHelper.GetActionTargetShapes(this); }
    }

    public bool PositiveCompletionStatus
    {
      get { return Data.PositiveCompletionStatus; }
      set
      {
        if (Data.PositiveCompletionStatus == value)
        {
          return;
        }

        Data.PositiveCompletionStatus = value;
        Changed();
      }
    }

    public ISlide Slide
    {
      // A new SlideWrapper is made on each read; SlideWrapper, GetReviewable's project lookup and
      // SetSourceObjectGuid all use this.
      get { return new SlideWrapper(LegacyITrigger.Shapes.Slide); }
    }

    public string NextTriggerDescription
    {
      // Only the text part of the root slide's navigation tuple is exposed; SetSourceObjectGuid
      // uses the state part.
      get { return NextNav.Item2; }
    }

    public string PreviousTriggerDescription
    {
      get { return PreviousNav.Item2; }
    }

    Tuple<NavigationState, string> NextNav
    {
      get { return LegacyITrigger.RootSlide.GetNextNav(); }
    }

    Tuple<NavigationState, string> PreviousNav
    {
      get { return LegacyITrigger.RootSlide.GetPreviousNav(); }
    }
    #endregion

    public ITrigger Clone()
    {
      // Same legacy trigger, collaborators and hyperlink settings, but a cloned Data. The clone's
      // setters still call Changed for LegacyTrigger, even though the legacy trigger's data is not
      // touched until ApplyData.
      return new TriggerWrapper(LegacyTrigger, Data.Clone(), hyperlinkOwner, intendedHyperlinkText, triggerDescriptionFactory, 
                                triggerObjectFactory, projectProvider, shapeService, actionTransitions);
    }

    public void ApplyData(ITrigger trigger)
    {
      // Copies into the existing legacy data object rather than replacing it, then binds Data to
      // it; Changed is not called and the description cache is kept.
      this.LegacyTrigger.Data.CopyFrom(trigger.Data);
      Data = LegacyTrigger.Data;
    }

    public void AddVariable(IVariable variable)
    {
      LegacyTrigger.AddVariable(variable.LegacyVariable);
    }

    public void HighlightShape(IShape shape)
    {
      // Highlighting happens only while a slide is being edited; the null checks cover a missing
      // current slide and a null shape.
      if (BaseCommand.EditingSlide)
      {
        ((Design.Triggers.ITrigger) ProjectProvider.CurrentSlideBase)?.HighlightShape(shape?.LegacyShape);
      }
    }

    public IShape FindShape(Guid shapeGuid)
    {
      // Lookup goes through the shape service, so any shape it knows can be found, not only those
      // owned by this trigger.
      var shape = shapeService.FindShape(shapeGuid);
      if (shape == null)
      {
        return null;
      }

      return new ShapeWrapper(shape);
    }

    public string GetSceneName(Guid sceneGuid)
    {
      return LegacyTrigger.SceneName(sceneGuid);
    }

    public string GetSlideName(Guid slideGuid)
    {
      return LegacyTrigger.SlideName(slideGuid);
    }

    public string GetSlideBaseName(Guid slideGuid)
    {
      return LegacyTrigger.SlideBaseName(slideGuid);
    }

    public string GetSubSlideName(Guid layerGuid)
    {
      return LegacyTrigger.SubSlideName(layerGuid);
    }

    public string GetVariableName(Guid variableGuid)
    {
      return LegacyTrigger.VariableName(variableGuid);
    }

    public IVariable GetVariable(Guid variableGuid)
    {
      // IndexOf is called with a guid and returns -1 when no variable has it, in which case null
      // is returned.
      var index = LegacyTrigger.Variables.IndexOf(variableGuid);
      if (index != -1)
      {
        return new VariableWrapper(LegacyTrigger.Variables[index]);
      }

      return null;
    }

    public IVariable CreateVariable()
    {
      var variable = triggerObjectFactory.CreateVariable();
      // A null from the factory is passed straight back and nothing is added; otherwise the
      // variable is added to the legacy trigger before it is returned.
      if (variable == null)
      {
        return null;
      }

      AddVariable(variable);
      return variable;
    }

    public void SetAction(Design.Triggers.Action valueAction, string valueEnumName)
    {
      // When switching between the same action do not perform transition
      if (Action == valueAction)
      {
        // Example: switching from custom "A" to custom "B" passes this check and goes on, while
        // choosing the same non-custom action again returns without a transition.
        if (Action != Design.Triggers.Action.Custom || valueEnumName == CustomActionName)
        {
          return;
        }
      }

      // From here until the finally block, setters write Data without notifying; the finally block
      // resets the flag and calls Changed once.
      suspendChanged = true;
      try
      {
        // The transition scope is disposed before the finally block runs, so Changed fires after
        // the transition has finished, including on the early return below.
        using (actionTransitions.BeginTransition(this, valueAction))
        {
          Action = valueAction;

          // Non-custom actions need nothing more; the return still runs the dispose and the
          // finally block.
          if (Action != Design.Triggers.Action.Custom)
          {
            return;
          }

          CustomActionName = valueEnumName;
        }
      }
      finally
      {
        suspendChanged = false;
        Changed();
      }
    }

    public ITriggerDescription GetDescription(Grouping grouping)
    {
      // The factory receives only this wrapper, not the grouping, so each grouping gets its own
      // cached object built the same way.
      if (!descriptions.ContainsKey(grouping))
      {
        descriptions[grouping] = triggerDescriptionFactory(this);
      }

      return descriptions[grouping];
    }

    public bool SupportsEvent(string eventId)
    {
      return LegacyITrigger.SupportsEvent(eventId);
    }

    public IEnumerable<TriggerAction> SupportedActions()
    {
      return LegacyITrigger.SupportedActions();
    }

    public IDisposable BeginUpdate()
    {
      // Nothing happens when the update begins; Updated is raised when the returned object is
      // disposed, and Rx's Disposable.Create runs the action only on the first dispose.
      return Disposable.Create(() => Updated?.Invoke(this, EventArgs.Empty));
    }

    public void ReplaceLegacyTrigger(Design.Triggers.Trigger trigger)
    {
      // Binds Data to the new trigger's data, so a separate cloned Data is dropped; the
      // description cache is not cleared and Changed is not called.
      LegacyTrigger = trigger;
      Data = LegacyTrigger.Data;
    }

    #region IEquatable
    public bool Equals(ITrigger other)
    {
      if (other == null)
      {
        return false;
      }

      // Uses object.Equals on the legacy triggers, so any two wrappers around the same legacy
      // trigger are equal whatever their Data holds.
      return Equals(LegacyTrigger, other.LegacyTrigger);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      // && binds tighter than ||, so this reads as "same reference, or an ITrigger with an equal
      // legacy trigger".
      return ReferenceEquals(this, obj) || obj is ITrigger && Equals((ITrigger) obj);
    }

    public override int GetHashCode()
    {
      // Hashes the same member that Equals compares, keeping the two consistent.
      return LegacyTrigger == null ? 0 : LegacyTrigger.GetHashCode();
    }
    #endregion

    #region Utilty Methods
    void SetSourceObjectGuid(Guid guid)
    {
      // Neither early return calls Changed: the guid is already the owner's guid or already the
      // stored frame action guid.
      if (LegacyITrigger.Guid == guid)
      {
        return;
      }

      if (guid == Data.FrameActionGuid)
      {
        return;
      }

      // Project events are suspended while ownership changes; resuming in finally comes before
      // Changed, so the single notification goes out with events running again.
      ProjectFile.Current.SuspendEvents();
      try
      {
        var sourceShape = LegacyTrigger.Shapes.FirstOrDefault(s => s.Guid == guid);
        // When a shape matches, the trigger is added to that shape's trigger list, the frame
        // action guid is cleared, and the method returns; the finally block still resumes events
        // and calls Changed.
        if (sourceShape != null)
        {
          sourceShape.Triggers.Add(LegacyTrigger);
          Data.FrameActionGuid = Guid.Empty;
          return;
        }

        // No return follows a slide match, so the button guid check below is still evaluated.
        if (Slide.Guid.Equals(guid))
        {
          LegacyTrigger.Shapes.Slide.Triggers.Add(LegacyTrigger);
          Data.FrameActionGuid = Guid.Empty;
        }

        // check for the next and previous button triggers
        if (guid == TriggerCollection.nextbuttonTriggerGuid || guid == TriggerCollection.PrevButtonTriggerGuid || guid == TriggerCollection.submitbuttonTriggerGuid)
        {
          // For a button guid, the guid is stored as the frame action guid and the trigger is
          // added to the root slide's triggers; this is what SourceObjectGuid later maps back to
          // the button.
          Data.FrameActionGuid = guid;
          LegacyITrigger.RootSlide.Triggers.Add(LegacyTrigger);

          // Only next and previous set a navigation state, taken from the first item of the root
          // slide's tuple; the submit guid leaves NavigationState as it was.
          if (guid == TriggerCollection.nextbuttonTriggerGuid)
          {
            Data.NavigationState = NextNav.Item1;
          }
          else if (guid == TriggerCollection.PrevButtonTriggerGuid)
          {
            Data.NavigationState = PreviousNav.Item1;
          }
        }
      }
      finally
      {
        ProjectFile.Current.ResumeEvents();
        Changed();
      }
    }

    /// <summary>
    /// Variable conditions with any listed operator pass at once; a variable condition with another
    /// operator falls through to the shape checks below.
    /// </summary>
    bool IsValidCondition(IConditionItem conditionItem)
    {
      if (conditionItem.UsingVariable)
      {
        // if using variable then user can pick all operators.
        switch (conditionItem.Operator)
        {
          case Design.Triggers.Operators.Equal:
          case Design.Triggers.Operators.NotEqual:
          case Design.Triggers.Operators.Less:
          case Design.Triggers.Operators.LessEqual:
          case Design.Triggers.Operators.Greater:
          case Design.Triggers.Operators.GreaterEqual:
          case Design.Triggers.Operators.Increased:
          case Design.Triggers.Operators.Decreased:
          case Design.Triggers.Operators.Changed:
          case Design.Triggers.Operators.NotChanged:
            return true;
        }
      }

      // A shape condition passes only with Entered or Left; example: a shape condition using Equal
      // reaches the last line and returns false.
      if (conditionItem.TriggerConditionDataType == TriggerConditionDataType.Shape)
      {
        if (conditionItem.ShapeStateOperator == Design.Triggers.Operators.Entered || conditionItem.ShapeStateOperator == Design.Triggers.Operators.Left)
        {
          return true;
        }
      }

      // Every condition that is not a shape condition passes here.
      return conditionItem.TriggerConditionDataType != TriggerConditionDataType.Shape;
    }

    IReviewable GetReviewable()
    {
      // Looks up a slide by CustomActionGuid; null means there is no reviewable shape.
      var slide = Project.FindSlideFromGuid(CustomActionGuid);
      if (slide == null)
      {
        return null;
      }

      // Returns the first shape on that slide whose legacy shape implements IReviewable, or null
      // if none does.
      return slide.Shapes.Select(shape => shape.LegacyShape).OfType<IReviewable>().FirstOrDefault();
    }
    #endregion
  }
}
