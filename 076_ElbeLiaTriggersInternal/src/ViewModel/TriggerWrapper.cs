/*
 * Presents a legacy trigger and its trigger data as an editable ITrigger view model. Most
 * properties read a field of Data, and most setters skip a value equal to the stored one and
 * otherwise write it and call Changed. Changed drops the cached description, notifies the project
 * about the legacy trigger and marks the project dirty, unless a suspension is active. The
 * constructor picks WrapperOwner, which the source-object setter can later move to a shape, the
 * slide or the root slide. Clone gives a copy with its own cloned data, and ApplyData copies such
 * data back into the legacy trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;
using Zaldaren.Timeline;
using Zaldaren.Utility;
using Action = Zaldaren.Design.Triggers.Action;
using Suspender = System.IDisposable;
#pragma warning disable CS0612 // Type or member is obsolete

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Two wrappers count as equal when they wrap the same legacy trigger, so a fresh wrapper made
    /// by ElseTrigger or Clone compares equal to an earlier one over that trigger.
    /// </summary>
    internal class TriggerWrapper : ITrigger, IEquatable<ITrigger>
    {
        /// <summary>
        /// Cache for GetReviewable. It is cleared by the CustomActionGuid setter, ApplyData and
        /// ReplaceLegacyTrigger, because each of these can change which slide the lookup finds.
        /// </summary>
        private IReviewable reviewable;
        /// <summary>
        /// While true, Changed returns at once. SetAction sets it so that its several property
        /// writes end in a single notification.
        /// </summary>
        private bool suspendChanged;
        /// <summary>
        /// Filled lazily by GetDescription and cleared by Changed, so a description is rebuilt
        /// after any reported edit.
        /// </summary>
        protected ITriggerDescription description;

        private readonly TriggerDescription.Factory triggerDescriptionFactory;
        private readonly ITriggerObjectFactory triggerObjectFactory;
        private readonly IProjectProvider projectProvider;
        private readonly ActionTransitions actionTransitions;
        private readonly SlideWrapperService slideWrapperService;
        /// <summary>
        /// Called on every read of Context. A clone receives a lookup that always returns null.
        /// </summary>
        private readonly Func<ITrigger, ITriggerContext> triggerContextLookup;
        /// <summary>
        /// Second choice for WrapperOwner after the trigger's own owner. It is also passed on to
        /// else-trigger and clone wrappers.
        /// </summary>
        private readonly Zaldaren.Design.Triggers.ITrigger hyperlinkOwner;
        /// <summary>
        /// When null, as in clones, SupportedActions asks WrapperOwner instead.
        /// </summary>
        private readonly IEnumerable<TriggerAction> supportedActions;
        
        /// <summary>
        /// Builds a new wrapper on each read. It shares this wrapper's services, and its fallback
        /// owner is this wrapper's current WrapperOwner.
        /// </summary>
        public ITrigger ElseTrigger => Data.ElseTrigger != null ? new TriggerWrapper(Data.ElseTrigger,
            triggerContextLookup, hyperlinkOwner, WrapperOwner, supportedActions, triggerDescriptionFactory,
            triggerObjectFactory, projectProvider, actionTransitions, slideWrapperService) : null;
        
        /// <summary>
        /// Replaced only by ReplaceLegacyTrigger. Equality, hashing, Guid and the legacy lookups
        /// all go through it.
        /// </summary>
        public ITriggerBase LegacyTrigger { get; private set; }
        
        /// <summary>
        /// Set first in the constructor. SetSourceObjectGuid can move it to a shape of the owner,
        /// to the slide or to the root slide.
        /// </summary>
        public Zaldaren.Design.Triggers.ITrigger WrapperOwner { get; private set; }

        /// <summary>
        /// Usually the legacy trigger's own data object. In a clone it is a separate copy, so edits
        /// do not reach the legacy trigger until ApplyData runs.
        /// </summary>
        public ITriggerData Data { get; private set; }
        
        public int RandomMin
        {
            get => Data.RandomMin;
            set => Data.RandomMin = value;
        }
        
        public int RandomMax
        {
            get => Data.RandomMax;
            set => Data.RandomMax = value;
        }
        
        public bool UseRandom
        {
            get => Data.UseRandom;
            set
            {
                if (Data.UseRandom == value)
                {
                    return;
                }

                Data.UseRandom = value;
                Changed();
            }
        }
        
        /// <summary>
        /// The checks run in order: the three navigation kinds come first, then the two
        /// multi-object events, and the owner's guid is the fallback.
        /// </summary>
        public Guid SourceObjectGuid
        {
            get
            {
                if (IsNextTrigger)
                {
                    return TriggerCollection.nextbuttonTriggerGuid;
                }
                else if (IsPreviousTrigger)
                {
                    return TriggerCollection.PrevButtonTriggerGuid;
                }
                else if (IsSubmitTrigger)
                {
                    return TriggerCollection.submitbuttonTriggerGuid;
                }
                else if (OnStringEvent == "OnClicksOutSide")
                {
                    // The valid guids are folded with Xor, starting from Guid.Empty. No guids
                    // gives Guid.Empty, one guid A gives Guid.Empty.Xor(A), and guids A and B give
                    // that result Xor B.
                    return ClickOutSideObjectGuids.Aggregate(Guid.Empty, (accumulator, guid) => accumulator.Xor(guid));
                }
                else if (OnStringEvent == "OnStateChange")
                {
                    return StatesObjectsGuids.Aggregate(Guid.Empty, (accumulator, guid) => accumulator.Xor(guid));
                }

                return WrapperOwner.Guid;
            }
            // All the re-owning logic lives in SetSourceObjectGuid, which always ends by calling
            // Changed.
            set => SetSourceObjectGuid(value);
        }
        
        public string TriggerName
        {
            get => Data.TriggerName;
            set
            {
                if (Data.TriggerName == value)
                {
                    return;
                }

                Data.TriggerName = value;
                Changed();
            }
        }
        
        /// <summary>
        /// A plain set with no action transition. SetAction is the path that also begins a
        /// transition and keeps the custom action name in step.
        /// </summary>
        public Action Action
        {
            get => Data.Action;
            set
            {
                if (Data.Action != value)
                {
                    Data.Action = value;
                    Changed();
                }
            }
        }
        
        public ActionSubType ActionSubType
        {
            get => Data.ActionSubType;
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
            get => Data.StateInclude;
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
            get => Data.StatesAreNot;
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

        public bool SupportsTriggerName => Data.SupportsTriggerName;

        public bool AssignsValueToVariable => WrapperOwner.AssignsValueToVariable;

        /// <summary>
        /// The getter gives UseVariable1 priority. For example, with UseVariable1 true and
        /// UseRandom true it returns Variable, and it returns Random only when UseRandom alone is
        /// set.
        /// </summary>
        public AssignmentType AssignmentType
        {
            get
            {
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

            // Each case sets both flags so that the getter reads back the same value; each flag
            // setter reports its own change.
            set
            {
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
                    default:
                        // Any value outside the three known members throws before either flag is
                        // touched.
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }
        
        /// <summary>
        /// All four conditions must hold. A trigger that is disabled, internal, system-typed or
        /// carries the fake trigger guid cannot be edited.
        /// </summary>
        public bool CanEdit => LegacyTrigger.TriggerType != TriggerType.Internal &&
                               LegacyTrigger.TriggerType != TriggerType.System && 
                               LegacyTrigger.Guid != TriggerCollection.fakeTriggerGuid && 
                               Enabled;
        
        /// <summary>
        /// Only triggers of the User type can be deleted. This is stricter than CanEdit, which
        /// allows any type other than Internal and System.
        /// </summary>
        public bool CanDelete => LegacyTrigger.TriggerType == TriggerType.User;
        
        public Guid VariableGuid
        {
            get => Data.VariableGuid;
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
            get => Data.Variable1Guid;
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
            // True only when the stored string equals the save form of True. Null or any other
            // stored string reads as false.
            get => Data.BoolValue == BooleanInfo.GetSaveAsString(Zaldaren.Design.Triggers.UI.Boolean.True);
            set
            {
                // Stored in the same save form the getter compares with ("true" or "false").
                string saved = BooleanInfo.GetSaveAsString(value ? Zaldaren.Design.Triggers.UI.Boolean.True : Zaldaren.Design.Triggers.UI.Boolean.False);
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
            get => Data.VariableValue1;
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
            get => Data.DoubleValue;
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
        
        /// <summary>
        /// The getter builds a new ITriggerTime from this wrapper on every read. The setter applies
        /// the value and calls Changed without comparing it to the current time.
        /// </summary>
        public ITriggerTime TriggerTime
        {
            get => TriggerTimeFactory.Create(this);
            set
            {
                TriggerTimeFactory.Apply(this, value);
                Changed();
            }
        }
        
        public Operators VariableOperator
        {
            get => Data.VariableOperator;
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
        
        public StateOperators SetStateOperator
        {
            get => Data.SetStateOperator;
            set
            {
                if (Data.SetStateOperator == value)
                {
                    return;
                }

                Data.SetStateOperator = value;
                Changed();
            }
        }
        
        public bool UseVariable1
        {
            get => Data.UseVariable1;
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
            get => Data.VariableChangeGuid;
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

        /// <summary>
        /// Looks through every legacy variable, including Property-type ones that the Variables
        /// property leaves out.
        /// </summary>
        public bool IsVariableChangedGuidValid => LegacyTrigger.Variables.Any(variable => variable.Guid == VariableChangeGuid);

        /// <summary>
        /// Each legacy condition is wrapped, filtered through IsValidCondition and copied into a
        /// list, so callers get a snapshot.
        /// </summary>
        public IEnumerable<IConditionItem> ConditionsList => LegacyTrigger.ConditionsList
            .Select(condition => new ConditionItemWrapper(condition))
            .Cast<IConditionItem>()
            .Where(IsValidCondition)
            .ToList();
        
        /// <summary>
        /// Evaluated lazily, and each enumeration creates new VariableWrapper objects for the
        /// non-Property variables.
        /// </summary>
        public IEnumerable<IVariableWrapper> Variables => LegacyTrigger.Variables
            .Where(variable => variable.VariableType != VariableType.Property)
            .Select(variable => new VariableWrapper(variable));
        
        public IEnumerable<IVariableWrapper> SpecialVariables
        {
            get
            {
                // An owner-less legacy trigger yields nothing, because an empty list stands in for
                // the missing guid sequence.
                foreach (Guid guid in LegacyTrigger.ITrigger?.SpecialVariableGuids() ?? new List<Guid>())
                {
                    // A guid whose properties the current project cannot supply is skipped rather
                    // than yielded half-filled.
                    if (!ProjectFile.Current.Variables.GetSpecialVariableProperties(guid, out string name, out string propertyPath, out VariableDataType variableDataType, out VariableAccess _, out string defaultValue))
                    {
                        continue;
                    }

                    // Each special variable is rebuilt as a Property-type Variable carrying its
                    // property path, so it reads like an ordinary variable.
                    yield return new VariableWrapper(new Variable(name, variableDataType, defaultValue, guid, VariableType.Property)
                    {
                        PropertyPath = propertyPath
                    });
                }
            }
        }
        
        public bool Enabled
        {
            get => Data.Enabled;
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
            get => Data.OnStringEvent;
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
        
        /// <summary>
        /// The built-in event found by its description comes first. Otherwise the owner's custom
        /// event whose Id matches OnStringEvent, ignoring case under the current culture, is used,
        /// and the result is null if neither exists.
        /// </summary>
        public TriggerEvent TriggerEvent => 
            TriggerEvents.FindEventByName(LegacyTrigger.EventDescription(Data.OnStringEvent)) ?? 
            WrapperOwner.GetCustomEvents().Find(e => e.Id.Equals(Data.OnStringEvent, StringComparison.CurrentCultureIgnoreCase));

        public List<Guid> ClickOutSideObjectGuids
        {
            // Returns a new list holding only the guids FindShape can still resolve on the slide.
            // Unresolved guids stay in Data until a setter replaces the list.
            get => GetValidShapeGuids(Data.ClickOutSideObjectGuids).ToList();
            set
            {
                // The list is compared with ==, not element by element, so an equal list held in a
                // different object still counts as a change.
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
            get => GetValidShapeGuids(Data.DropObjectGuids).ToList();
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
            get => Data.FrameStateGuid;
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
            get => GetValidShapeGuids(Data.HoverObjectGuids).ToList();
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
            get => GetValidShapeGuids(Data.IntersectObjectGuids).ToList();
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
            get => GetValidShapeGuids(Data.StatesObjectsGuids).ToList();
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
            get => GetValidShapeGuids(Data.StopIntersectObjectGuids).ToList();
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
            get => Data.SubmitInteractionGuid;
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
            // The getter tolerates missing custom action data, but this setter and the other
            // custom-action setters dereference CustomActionData directly.
            get => Data.CustomActionData?.Guid ?? Guid.Empty;
            set
            {
                if (Data.CustomActionData.Guid == value)
                {
                    return;
                }

                Data.CustomActionData.Guid = value;
                // GetReviewable finds its slide by this guid, so the cached reviewable is dropped
                // when the guid changes.
                reviewable = null;
                Changed();
            }
        }
        
        public string CustomActionName
        {
            // Falls back from the custom data's enum name to ActionName and then to an empty
            // string. The setter writes both fields so they stay in step.
            get => Data.CustomActionData?.EnumName ?? Data.ActionName ?? string.Empty;
            set
            {
                if (Data.CustomActionData.EnumName == value)
                {
                    return;
                }

                Data.CustomActionData.EnumName = value;
                Data.ActionName = value;
                Changed();
            }
        }
        
        public bool CustomActionBoolData
        {
            get => Data.CustomActionData?.BoolData ?? false;
            set
            {
                if (Data.CustomActionData.BoolData == value)
                {
                    return;
                }

                Data.CustomActionData.BoolData = value;
                Changed();
            }
        }

        public XApiVerb XApiStatementVerb
        {
            // With no xAPI data the getters return defaults, for example Completed here, while
            // every xAPI setter creates the data on its first write, even when the value equals
            // that default.
            get => Data.XApiStatementData?.Verb ?? XApiVerb.Completed;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.Verb != value)
                {
                    Data.XApiStatementData.Verb = value;
                    Changed();
                }
            }
        }

        public XApiStatementType XApiStatementType
        {
            get => Data.XApiStatementData?.StatementType ?? XApiStatementType.Basic;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.StatementType != value)
                {
                    // Leaving the Advanced type clears the advanced display name and JSON, so
                    // stale advanced content is not kept with a basic statement.
                    if (value != XApiStatementType.Advanced)
                    {
                        Data.XApiStatementData.AdvancedDisplayName = string.Empty;
                        Data.XApiStatementData.AdvancedJson = string.Empty;
                    } 
                    Data.XApiStatementData.StatementType = value;
                    Changed();
                }
            }
        }

        public XApiTargetType XApiTargetType
        {
            get => Data.XApiStatementData?.TargetType ?? XApiTargetType.Slide;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.TargetType != value)
                {
                    if (value == XApiTargetType.Custom)
                    {
                        // Switching to Custom gives the target a new random guid, replacing any
                        // target guid set before.
                        Data.XApiStatementData.TargetGuid = Guid.NewGuid();
                    }
                    Data.XApiStatementData.TargetType = value;
                    Changed();
                }
            }
        }
        
        public Guid XApiStatementTargetGuid
        {
            get => Data.XApiStatementData?.TargetGuid ?? Guid.Empty;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.TargetGuid != value)
                {
                    Data.XApiStatementData.TargetGuid = value;
                    Changed();
                }
            }
        }
        
        public string XApiStatementCustomTarget
        {
            get => Data.XApiStatementData?.CustomTarget ?? string.Empty;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.CustomTarget != value)
                {
                    Data.XApiStatementData.CustomTarget = value;
                    Changed();
                }
            }
        }
        
        public string XApiAdvancedJson
        {
            get => Data.XApiStatementData?.AdvancedJson ?? string.Empty;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.AdvancedJson != value)
                {
                    Data.XApiStatementData.AdvancedJson = value;
                    Changed();
                }
            }
        }

        public string XApiAdvancedDisplayName
        {
            get => Data.XApiStatementData?.AdvancedDisplayName ?? string.Empty;
            set
            {
                Data.XApiStatementData ??= XApiStatementDataCreator.Create();

                if (Data.XApiStatementData.AdvancedDisplayName != value)
                {
                    Data.XApiStatementData.AdvancedDisplayName = value;
                    Changed();
                }
            }
        }
     
        public Guid EmphasizeShapeGuid
        {
            get => Data.EmphasisAnimationData?.ShapeGuid ?? Guid.Empty;
            set
            {
                // The emphasis data is created on first write, just as the xAPI data is.
                Data.EmphasisAnimationData ??= new Zaldaren.Design.Triggers.EmphasisAnimationData();

                if (Data.EmphasisAnimationData.ShapeGuid != value)
                {
                    Data.EmphasisAnimationData.ShapeGuid = value;
                    Changed();
                }
            }
        }
        
        public Guid EmphasisAnimationGuid
        {
            get => Data.EmphasisAnimationData?.EmphasisAnimationGuid ?? Guid.Empty;
            set
            {
                Data.EmphasisAnimationData ??= new Zaldaren.Design.Triggers.EmphasisAnimationData();

                if (Data.EmphasisAnimationData.EmphasisAnimationGuid != value)
                {
                    Data.EmphasisAnimationData.EmphasisAnimationGuid = value;
                    Changed();
                }
            }
        }

        public Guid SetFocusShapeGuid
        {
            get => Data.SetFocusShapeGuid;
            set
            {
                if (Data.SetFocusShapeGuid == value)
                {
                    return;
                }

                Data.SetFocusShapeGuid = value;
                Changed();
            }
        }

        /// <summary>
        /// True when the slide named by CustomActionGuid holds a shape that implements IReviewable.
        /// </summary>
        public bool IsReviewable => GetReviewable() != null;

        public bool ShowCorrectIncorrectInReview
        {
            get => GetReviewable()?.ShowCorrectIncorrectInReview ?? false;
            // The three review flags live on the reviewable shape, not in Data. Their setters do
            // nothing when no such shape is found, and none of them call Changed.
            set
            {
                IReviewable reviewable = GetReviewable();

                if (reviewable != null)
                {
                    reviewable.ShowCorrectIncorrectInReview = value;
                } 
            }
        }

        public bool ReviewOnlyIncorrectQuestions
        {
            get => GetReviewable()?.ReviewIncorrectQuestionsOnly ?? false;
            set
            {
                IReviewable reviewable = GetReviewable();

                if (reviewable != null)
                {
                    reviewable.ReviewIncorrectQuestionsOnly = value;
                } 
            }
        }

        public bool ResetIncorrectQuestionsOnly
        {
            get => GetReviewable()?.ResetIncorrectQuestionsOnly ?? false;
            set
            {
                IReviewable reviewable = GetReviewable();

                if (reviewable != null)
                {
                    reviewable.ResetIncorrectQuestionsOnly = value;
                } 
            }
        }

        public string Open
        {
            get => Data.Open;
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
            get => Data.Email;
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

        public System.Windows.Forms.Keys OnKeyPressData
        {
            get => Data.OnKeyPressData;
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

        public bool IsNavigationTrigger => IsNextTrigger || IsPreviousTrigger || IsSubmitTrigger;

        /// <summary>
        /// Both rules must hold: the data must mark a next trigger and also carry the next frame
        /// action guid. The previous trigger uses the same pair of rules.
        /// </summary>
        public bool IsNextTrigger => NavigationTriggerRules.IsNextTrigger(Data) && NavigationTriggerRules.HasNextFrameActionGuid(Data);

        public bool IsPreviousTrigger => NavigationTriggerRules.IsPreviousTrigger(Data) && NavigationTriggerRules.HasPreviousFrameActionGuid(Data);

        public bool IsSubmitTrigger => NavigationTriggerRules.IsSubmitButtonTrigger(Data);

        public bool IsHyperlinkTrigger => LegacyTrigger is IHyperLinkTrigger;

        public bool IsTextEntryTrigger => LegacyTrigger is ITextEntryBaseTrigger;

        public bool IsElseActionTrigger => LegacyTrigger.IsElseActionTrigger;
        
        public string HyperlinkTriggerText
        {
            // Reads and writes the custom action's string data directly, with no change check and
            // no Changed call.
            get => Data.CustomActionData.StringData;
            set => Data.CustomActionData.StringData = value;
        }
        
        /// <summary>
        /// Only the timeline, start and end events can make this true, and only when the trigger's
        /// owner is the slide itself rather than a shape on it.
        /// </summary>
        public bool IsSlideTimelineTrigger
        {
            get
            {
                if (OnStringEvent.Equals("OnTimelineEvent") ||
                    OnStringEvent.Equals("OnStart") ||
                    OnStringEvent.Equals("OnEnd"))
                {
                    return WrapperOwner.Guid.Equals(Slide.Guid);
                }

                return false;
            }
        }

        /// <summary>
        /// Looks up the owner's guid among the slide's shapes. An owner that is the slide or some
        /// other object not found there gives whatever FindShape returns for a missing guid.
        /// </summary>
        public IShape TimelineShape => FindShape(WrapperOwner.Guid);
        
        public Guid JumpToSlideGuid
        {
            get => Data.JumpToSlideGuid;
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
            get => Data.LightBoxSlideGuid;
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
        
        public Guid PrintSlideGuid
        {
            get => Data.PrintSlideGuid;
            set
            {
                if (Data.PrintSlideGuid == value)
                {
                    return;
                }

                Data.PrintSlideGuid = value;
                Changed();
            }
        }
        
        public bool LightBoxShowNavigation
        {
            get => Data.LightBoxShowNavigation;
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
            get => Data.RestoreOnMouseLeave;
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
            get => Data.JumpToSceneGuid;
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
            get => Data.ShowSubSlideGuid;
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
            get => Data.HideSubSlideGuid;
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
            get => Data.MoveShapeGuid;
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
            get => Data.AnimationGuid;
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

        /// <summary>
        /// Each read wraps the provider's current project in a new ProjectWrapper.
        /// </summary>
        public IProject Project => new ProjectWrapper(projectProvider.Project, slideWrapperService);

        public string SetShapeStateName
        {
            get => Data.SetShapeStateName;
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
            get => Data.StateName;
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
            get => Data.SetShapeStateGuid;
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
            get => Data.MotionPathGuid;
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
            get => Data.PlaySoundGuid;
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
            get => Data.PauseSoundGuid;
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
            get => Data.StopSoundGuid;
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
            get => Data.PlayVideoGuid;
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
            get => Data.PauseVideoGuid;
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
            get => Data.StopVideoGuid;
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
            get => Data.PauseTimelineGuid;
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

        public ITargetTimeData SeekTimelineData
        {
            get => Data.SeekTimelineData;
            set
            {
                if (Data.SeekTimelineData == value)
                {
                    return;
                }

                Data.SeekTimelineData = value;
                Changed();
            }
        }

        public Guid ResumeTimelineGuid
        {
            get => Data.ResumeTimelineGuid;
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

        public IEnumerable<IShape> EventSourceShapes => TriggerObjectHelper.GetEventSourceShapes(this);

        public IEnumerable<IShape> ActionTargetShapes => TriggerObjectHelper.GetActionTargetShapes(this);
        
        public bool PositiveCompletionStatus
        {
            get => Data.PositiveCompletionStatus;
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

        /// <summary>
        /// Set once in the constructor from the first owner's slide. Later changes to WrapperOwner
        /// do not update it.
        /// </summary>
        public ISlide Slide { get; }

        public ITriggerContext Context => triggerContextLookup(this);
        
        public ISlideWrapperService SlideWrapperService => slideWrapperService;
        
        public Guid Guid => LegacyTrigger.Guid;
        
        /// <summary>
        /// The description text is the second item of the root slide's next-navigation tuple.
        /// SetSourceObjectGuid uses the first item as the navigation state.
        /// </summary>
        public string NextTriggerDescription => NextNav.Item2;

        public string PreviousTriggerDescription => PreviousNav.Item2;
        
        private Tuple<NavigationState, string> NextNav => WrapperOwner.RootSlide.NavigationConfiguration.GetNextNav();

        private Tuple<NavigationState, string> PreviousNav => WrapperOwner.RootSlide.NavigationConfiguration.GetPreviousNav();

        /// <summary>
        /// The owner is chosen in order: the trigger's own owner, then the hyperlink owner, then
        /// the fallback. Any NullReferenceException during setup gets diagnostic type names added
        /// and is rethrown.
        /// </summary>
        public TriggerWrapper(ITriggerBase trigger, Func<ITrigger, ITriggerContext> triggerContextLookup, Zaldaren.Design.Triggers.ITrigger hyperlinkOwner, Zaldaren.Design.Triggers.ITrigger fallBackOwner, IEnumerable<TriggerAction> supportedActions, 
            TriggerDescription.Factory triggerDescriptionFactory, ITriggerObjectFactory triggerObjectFactory, IProjectProvider projectProvider, ActionTransitions actionTransitions, SlideWrapperService slideWrapperService)
        {
            try
            {
                LegacyTrigger = trigger;
                this.triggerContextLookup = triggerContextLookup;
                this.hyperlinkOwner = hyperlinkOwner;
                this.supportedActions = supportedActions;

                // Public construction binds Data to the legacy trigger's own data. The private
                // clone constructor overwrites it afterwards.
                Data = trigger.Data;

                this.triggerDescriptionFactory = triggerDescriptionFactory;
                this.triggerObjectFactory = triggerObjectFactory;
                this.projectProvider = projectProvider;
                this.actionTransitions = actionTransitions;
                this.slideWrapperService = slideWrapperService;
                WrapperOwner = trigger.ITrigger ?? hyperlinkOwner ?? fallBackOwner;
                // Needs a non-null owner with shapes and a slide. If all three owner candidates
                // are null, this line throws into the catch below.
                Slide = slideWrapperService.Get(WrapperOwner.Shapes.Slide);
            }
            catch (NullReferenceException e)
            {
                // Every entry uses null-conditional access, so gathering diagnostics cannot throw
                // a second exception while the first is being enriched.
                e.Data["TriggerName"] = trigger?.Name;
                e.Data["TriggerType"] = trigger?.GetType().FullName;
                e.Data["TriggerOwnerType"] = trigger?.Owner?.GetType().FullName;
                e.Data["InnerTriggerType"] = trigger?.ITrigger?.GetType().FullName;
                e.Data["HyperlinkOwnerType"] = hyperlinkOwner?.GetType().FullName;
                e.Data["FallBackOwnerType"] = fallBackOwner?.GetType().FullName;
                e.Data["WrapperOwnerShapesType"] = (trigger?.ITrigger ?? hyperlinkOwner ?? fallBackOwner)?.Shapes?.GetType().FullName;
                // A bare throw keeps the original stack trace, now carrying the added Data
                // entries.
                throw;
            }
        }
        
        /// <summary>
        /// Used only by Clone. It runs the public constructor with no fallback owner and null
        /// supported actions, then swaps in the given data copy so edits stay detached from the
        /// legacy trigger.
        /// </summary>
        private TriggerWrapper(ITriggerBase trigger, ITriggerData triggerData, Func<ITrigger, ITriggerContext> triggerContextLookup, Zaldaren.Design.Triggers.ITrigger hyperlinkOwner, TriggerDescription.Factory triggerDescriptionFactory, 
            ITriggerObjectFactory triggerObjectFactory, IProjectProvider projectProvider, ActionTransitions actionTransitions, SlideWrapperService slideWrapperService)
            : this(trigger, triggerContextLookup, hyperlinkOwner, null, null, triggerDescriptionFactory, triggerObjectFactory, projectProvider, actionTransitions, slideWrapperService)
        {
            Data = triggerData;
        }

        /// <summary>
        /// The single notification point for edits. It clears the cached description before
        /// notifying, so listeners that ask for a description get a rebuilt one.
        /// </summary>
        private void Changed()
        {
            if (suspendChanged == true)
            {
                return;
            }

            description = null;
            // Reports the legacy trigger, not this wrapper, so edits made through a clone are
            // reported against the trigger it was cloned from.
            projectProvider.Project.NotifyTriggerChanged(LegacyTrigger);
            projectProvider.Project.MakeDirty(false);
        }

        /// <summary>
        /// The clone shares the legacy trigger but holds a cloned data object and a context lookup
        /// that returns null. Because it shares the legacy trigger, it compares equal to the
        /// original.
        /// </summary>
        public ITrigger Clone() => new TriggerWrapper(LegacyTrigger, Data.Clone(), _ => null, hyperlinkOwner, triggerDescriptionFactory, 
            triggerObjectFactory, projectProvider, actionTransitions, slideWrapperService);

        /// <summary>
        /// Copies the other wrapper's data into the legacy trigger's data and rebinds Data to it.
        /// This is how a detached clone's edits are committed, and it does not call Changed.
        /// </summary>
        public void ApplyData(ITrigger trigger)
        {
            LegacyTrigger.Data.CopyFrom(trigger.Data);
            Data = LegacyTrigger.Data;
            reviewable = null;
        }

        public void AddVariable(IVariableWrapper variable) => LegacyTrigger.AddVariable(variable.LegacyVariable);

        public void HighlightShape(IShape shape)
        {
            // Highlighting happens only while a slide is being edited. Otherwise the call does
            // nothing.
            if (BaseCommand.EditingSlide == false)
                return;

            (WrapperOwner.Shapes.Slide as Zaldaren.Design.Triggers.ITrigger)?.HighlightShape(shape?.LegacyShape);
        }

        public IShape FindShape(Guid shapeGuid) => Slide.FindShape(shapeGuid);

        public IMedia FindMedia(Guid mediaGuid)
        {
            // Shapes on the slide are tried first. Only when none matches are the project's
            // background playlists searched by guid.
            return (IMedia)FindShape(mediaGuid) ?? Project.BackgroundPlaylists.FirstOrDefault(playlist => playlist.Guid == mediaGuid);
        }

        public string GetSlideBaseName(Guid slideGuid) => LegacyTrigger.SlideBaseName(slideGuid);
        
        public string GetSubSlideName(Guid layerGuid) => LegacyTrigger.SubSlideName(layerGuid);

        public string GetVariableName(Guid variableGuid) => LegacyTrigger.VariableName(variableGuid);

        /// <summary>
        /// A missing variable gives null. A NullReferenceException from a missing legacy trigger or
        /// variable list is reported silently and also gives null.
        /// </summary>
        public IVariableWrapper GetVariable(Guid variableGuid)
        {
            try
            {
                return LegacyTrigger.Variables.Find(variableGuid) is IVariable legacyVariable ? new VariableWrapper(legacyVariable) : null;
            }
            catch (NullReferenceException e)
            {
                e.Data["LegacyTrigger is null?"] = (LegacyTrigger == null).ToString();
                e.Data["LegacyTrigger.Variables is null?"] = (LegacyTrigger?.Variables == null).ToString();
                // The report is started without awaiting it, so the caller gets null right away.
                Zaldaren.JoinableTaskExtensions.Forget(Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(e));
            }

            return null;
        }

        public IVariableWrapper GetSpecialVariable(Guid variableGuid)
        {
            // Uses the same special-variable lookup as SpecialVariables but stops at the requested
            // guid. A guid that is not listed, or whose properties cannot be read, gives null.
            foreach (Guid guid in LegacyTrigger.ITrigger?.SpecialVariableGuids() ?? new List<Guid>())
            {
                if (variableGuid.Equals(guid) == false)
                {
                    continue;
                }
                
                if (!ProjectFile.Current.Variables.GetSpecialVariableProperties(guid, out string name, out string propertyPath, out VariableDataType variableDataType, out VariableAccess _, out string defaultValue))
                {
                    continue;
                }

                return new VariableWrapper(new Variable(name, variableDataType, defaultValue, guid, VariableType.Property)
                {
                    PropertyPath = propertyPath
                });
            }

            return null;
        }

        public IVariableWrapper CreateVariable(VariableDataType? variableDataType)
        {
            // The factory may return null for the given type. Only a variable that was actually
            // created is added to the legacy trigger.
            IVariableWrapper variable = triggerObjectFactory.CreateVariable(variableDataType);

            if (variable == null)
            {
                return null;
            }

            AddVariable(variable);

            return variable;
        }

        public void SetAction(Action valueAction, string valueEnumName)
        {
            // Setting the same action again does nothing. For Action.noAction, the custom name is also
            // compared, because the name tells None entries apart.
            if (Action == valueAction)
            {
                if (Action == Action.noAction)
                {
                    if (valueEnumName == CustomActionName)
                    {
                        return;
                    }
                }
				else
				{
					return;
				}
            }

            // Suspending Changed keeps the Action and CustomActionName setters from notifying one
            // at a time. The early returns above leave before this point, so a no-op call sends no
            // notification.
            suspendChanged = true;
            try
            {
                // The transition scope is disposed after the new action and name are written and
                // before the finally block resumes notifications.
                using (actionTransitions.BeginTransition(this, valueAction))
                {
                    Action = valueAction;

                    // Only custom actions and Action.noAction carry a name. For example, switching
                    // to noAction with name N writes the action and then the name, and the finally
                    // block then sends a single Changed.
                    if (new TriggerAction(Action).IsCustomAction || Action == Action.noAction)
                    {
                        CustomActionName = valueEnumName;
                    }
                }
            }
            finally
            {
                // Runs even if the transition throws, so suspension never stays on, and the edit
                // is still reported once.
                suspendChanged = false;
                Changed();
            }
        }

        /// <summary>
        /// Built on first request through the factory and reused until Changed clears it.
        /// </summary>
        public ITriggerDescription GetDescription() => description ?? (description = triggerDescriptionFactory(this));
        
        public bool SupportsEvent(string eventId) => WrapperOwner.SupportsEvent(eventId);
        
        /// <summary>
        /// The actions passed at construction take priority. Without them, the owner decides which
        /// actions are supported.
        /// </summary>
        public IEnumerable<TriggerAction> SupportedActions() => supportedActions ?? WrapperOwner.SupportedActions();
        
        /// <summary>
        /// Rebinds Data to the new trigger's data and drops the reviewable cache. WrapperOwner and
        /// Slide stay as they were, and Changed is not called.
        /// </summary>
        public void ReplaceLegacyTrigger(ITriggerBase trigger)
        {
            LegacyTrigger = trigger;
            Data = LegacyTrigger.Data;
            reviewable = null;
        }

        /// <summary>
        /// Passes the shape's legacy object on as the new owner only if it implements the trigger
        /// interface; otherwise null is passed.
        /// </summary>
        public void TransferOwnership(IShape newOwner) => TransferOwnership(newOwner.LegacyShape as Zaldaren.Design.Triggers.ITrigger);

        public bool IsSourceObjectValid()
        {
            // Valid when the owner is a design shape and one of the event's source shapes carries
            // that owner's guid.
            bool IsSourceShapeValid()
            {
                return WrapperOwner is Zaldaren.Design.IShape ownerShape && TriggerObjectHelper.GetEventSourceShapes(this)
                    .Any(sourceShape => TriggerObjectHelper.ShapeHasGuid(ownerShape.Guid, sourceShape.LegacyShape));
            }
            
            switch (OnStringEvent)
            {
                case "OnKeyPress":
                    // A key-press trigger is also valid when its source is the slide itself.
                    return Slide.Guid.Equals(SourceObjectGuid) || IsSourceShapeValid();

                case "OnClick":
                case "OnNextButtonClick":
                case "OnPrevButtonClick":
                    // Click and navigation-button events are also valid when the source guid is
                    // one of the navigation button guids.
                    return TriggerObjectHelper.IsNavigationButtonGuid(SourceObjectGuid) || IsSourceShapeValid();

                case "OnStart":
                case "OnEnd":
                    return WrapperOwner.Guid.Equals(Slide.Guid) || IsSourceShapeValid();
                
                case "OnTimelineEvent":
                    // A timeline event has no source shape. It is valid only when its time has
                    // been assigned.
                    return TriggerTime.IsAssigned;

                case "OnHover":
                case "OnMediaComplete":
                case "OnStopIntersect":
                case "ContentOpen":
                case "OnIntersect":
                case "OnLostFocus":
                case "OnDialTurns":
                case "ContentClosing":
                case "OnDoubleClick":
                case "OnEntersSlide":
                case "OnLeavesSlide":
                case "OnSliderMoves":
                case "OnRightClick":
                case "OnMouseHover":
                case "OnAnimationComplete":
                case "OnDrop":
                    return IsSourceShapeValid();

                case "OnClicksOutSide":
                case "OnStateChange":
                    // These events combine several objects, as SourceObjectGuid shows, so callers
                    // must not ask this question for them.
                    throw new NotSupportedException($"Event '{OnStringEvent}' does not have a single source object");

                case "OnVariableValueChange":
                    // Valid when the watched variable still exists on the legacy trigger.
                    return GetVariable(VariableChangeGuid) != null;
                    
                default:
                    // Any event name not listed above throws, so adding a new event needs a case
                    // here.
                    throw new NotImplementedException();
            }
        }

        public void TransferOwnership(Zaldaren.Design.Triggers.ITrigger newOwner)
        {
            // Removes the trigger from its current owner's collection, if it has an owner, before
            // adding it to the new owner. WrapperOwner on this wrapper is not updated.
            LegacyTrigger.ITrigger?.Triggers.Remove(LegacyTrigger);
            newOwner.Triggers.Add(LegacyTrigger);
        }

        #region IEquatable

        public bool Equals(ITrigger other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // The static Equals compares the legacy triggers, so two wrappers with null legacy
            // triggers also compare equal.
            return Equals(LegacyTrigger, other.LegacyTrigger);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            return ReferenceEquals(this, obj) ? true : obj is ITrigger && Equals((ITrigger)obj);
        }

        /// <summary>
        /// Hashes the legacy trigger, matching Equals, so wrappers over the same trigger land in
        /// the same hash bucket.
        /// </summary>
        public override int GetHashCode() => ReferenceEquals(LegacyTrigger, null) ? 0 : LegacyTrigger.GetHashCode();

        #endregion

        private void SetSourceObjectGuid(Guid guid)
        {
            // Makes the slide of the current owner the owner and clears the frame action guid,
            // ending any navigation-button binding.
            void ResetFrameActionGuid()
            {
                WrapperOwner = WrapperOwner.Shapes.Slide as Zaldaren.Design.Triggers.ITrigger;
                Data.FrameActionGuid = Guid.Empty;
            }

            // && binds tighter than ||. The call does nothing when the guid is already the
            // owner's, or when it is a non-empty guid equal to the stored frame action guid. For
            // example, setting the next-button guid a second time returns here without calling
            // Changed.
            if (WrapperOwner.Guid == guid || guid == Data.FrameActionGuid && guid != Guid.Empty)
            {
                return;
            }

            // Project events are held back during the re-owning. The finally block resumes them
            // and calls Changed on every path past this point, including the early returns inside
            // the try.
            ProjectFile.Current.SuspendEvents();
            try
            {
                if (guid == Guid.Empty)
                {
                    ResetFrameActionGuid();
                    return;
                }

                // A shape in the owner's shape collection with that guid becomes the owner,
                // provided it implements the trigger interface; if it does not, the owner becomes
                // null.
                if (WrapperOwner.Shapes.FirstOrDefault(s => s.Guid == guid) is { } owner)
                {
                    WrapperOwner = owner as Zaldaren.Design.Triggers.ITrigger;
                    Data.FrameActionGuid = Guid.Empty;
                    return;
                }

                // Moving to the slide resets the owner, and execution then continues to the
                // navigation-button check.
                if (Slide.Guid.Equals(guid))
                {
                    ResetFrameActionGuid();
                }

                if (guid == TriggerCollection.nextbuttonTriggerGuid || guid == TriggerCollection.PrevButtonTriggerGuid || guid == TriggerCollection.submitbuttonTriggerGuid)
                {
                    // The frame action guid records which button is the source, and the owner
                    // moves to the root slide.
                    Data.FrameActionGuid = guid;
                    WrapperOwner = WrapperOwner.RootSlide as Zaldaren.Design.Triggers.ITrigger;

                    if (guid == TriggerCollection.nextbuttonTriggerGuid)
                    {
                        // A next or previous source copies the matching navigation state from the
                        // root slide's configuration. A submit source sets no navigation state.
                        Data.NavigationState = NextNav.Item1;
                        return;
                    }
                    if (guid == TriggerCollection.PrevButtonTriggerGuid)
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
        /// A variable condition with one of the listed comparison operators passes at once. Every
        /// other condition falls through to the shape-state rule below.
        /// </summary>
        private bool IsValidCondition(IConditionItem conditionItem)
        {
            if (conditionItem.UsingVariable)
            {
                switch (conditionItem.Operator)
                {
                    case Operators.Equality:
                    case Operators.Inequality:
                    case Operators.GreaterThan:
                    case Operators.GreaterThanOrEqualTo:
                    case Operators.LessThan:
                    case Operators.LessThanOrEqualTo:
                    case Operators.EqualityIgnoreCase:
                    case Operators.InequalityIgnoreCase:
                    case Operators.Between:
                        return true;
                }
            }

            // Conditions that are not shape-state conditions always pass. Shape-state conditions
            // pass only with Equality or Inequality, so one using GreaterThan is left out of
            // ConditionsList.
            return conditionItem.TriggerConditionDataType != TriggerConditionDataType.ShapeState ||
                   conditionItem.ShapeStateOperator == Operators.Equality || conditionItem.ShapeStateOperator == Operators.Inequality;
        }

        /// <summary>
        /// Finds the slide named by CustomActionGuid and takes its first shape that implements
        /// IReviewable. Only a found result is cached, so a miss repeats the search on the next
        /// call.
        /// </summary>
        private IReviewable GetReviewable() => reviewable ?? (reviewable = Project.FindSlideFromGuid(CustomActionGuid)?
            .Shapes.Select(shape => shape.LegacyShape).OfType<IReviewable>().FirstOrDefault());

        /// <summary>
        /// Filters lazily through FindShape on the wrapper's slide. The list getters turn the
        /// result into a new list on each read.
        /// </summary>
        private IEnumerable<Guid> GetValidShapeGuids(IEnumerable<Guid> shapeGuids) => 
            shapeGuids.Where(guid => FindShape(guid) != null);
    }
}
