/*
 * Keeps an interaction's feedback subslides, scoring, attempt and branching settings, and its set
 * of choices in step with each other. Feedback subslides get one trigger each, whose action
 * follows the chosen branch and whose attempt-count condition follows the interaction's attempts;
 * their sound is swapped inside an undo group. Most property setters skip equal values, record
 * undo history, then mark the shape dirty and notify, and some also rebuild feedback subslides.
 * Choices are read fresh on every access from the choice container's children. Adding one runs
 * through an undo group and a layout suspend, then placement, formatting, resizing and selection.
 */
using Drawing = Zaldaren.Drawing;
using Zaldaren;
using Zaldaren.Design.Commands;
using ElbeLia.Slides;
using ElbeLia.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.Shared.Properties;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Resources = ElbeLia.Shared.Properties.Resources;
using TriggerAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes;

/// <summary>
/// BaseClass for all interactions
/// </summary>
public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape
{

    #region properties

    /// <summary>
    /// Reuses the subslide's feedback trigger, or creates one that fires on "OnEnd". Its action
    /// comes from the branching type, and branching types not listed here leave the action as it
    /// was. For storyline slides with an interaction, it then adds, updates or removes an "attempt
    /// count greater than" condition, and it always ends with EnsureCloseSubslideTrigger.
    /// </summary>
    public static void UpdateBranchingTrigger(ISubSlide ss, FeedbackSlideType fst, ShapeBranchingType bt, Guid branchGuid)
    {
        // The flag is true only for TryAgain feedback; every other feedback type asks for the
        // trigger with false.
        var trigger = GetSubSlideTrigger(ss, fst == FeedbackSlideType.TryAgain);

        if (trigger == null)
        {
            // A newly created trigger is added to the subslide before it is configured. A reused
            // trigger keeps whatever event string it already had.
            trigger = TriggerBaseCreator.Create(null);
            ss.Triggers.Add(trigger);
            trigger.Data.OnStringEvent = "OnEnd";
        }

        if (bt == ShapeBranchingType.NextSlide)
        {
            trigger.Data.Action = TriggerAction.jumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.JumpToNext;
        }
        else if (bt == ShapeBranchingType.PreviousSlide)
        {
            trigger.Data.Action = TriggerAction.jumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.JumpToPrevious;
        }
        else if (bt == ShapeBranchingType.Hide)
        {
            // With no target guid, Hide hides this very subslide. With a guid, it jumps to that
            // specific slide instead.
            if (branchGuid == Guid.Empty)
            {
                trigger.Data.Action = TriggerAction.hideSubSlide;
                trigger.Data.ActionSubType = ActionSubType.Me;
                trigger.Data.HideSubSlideGuid = ss.Guid;
            }
            else
            {
                trigger.Data.Action = TriggerAction.jumpToSlide;
                trigger.Data.ActionSubType = ActionSubType.Specific;
                trigger.Data.JumpToSlideGuid = branchGuid;
            }
        }
        else if (bt == ShapeBranchingType.SubmitAndCompleteScene)
        {
            trigger.Data.Action = TriggerAction.changeShapeState;
            trigger.Data.ActionSubType = ActionSubType.Complete;
        }
        else if (bt == ShapeBranchingType.SubmitAndExitCourse)
        {
            trigger.Data.Action = TriggerAction.changeShapeState;
            trigger.Data.ActionSubType = ActionSubType.ExitModule;
        }
        else if (bt == ShapeBranchingType.Scene)
        {
            trigger.Data.Action = TriggerAction.changeShapeState;
            trigger.Data.ActionSubType = ActionSubType.JumpToScene;
            trigger.Data.JumpToSceneGuid = branchGuid;
        }
        else if (bt == ShapeBranchingType.Unassigned)
        {
            // Unassigned still produces a specific jump, but to an empty slide guid.
            trigger.Data.Action = TriggerAction.jumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.Specific;
            trigger.Data.JumpToSlideGuid = Guid.Empty;
        }
        else if (bt == ShapeBranchingType.GoToResults)
        {
            trigger.Data.Action = TriggerAction.jumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.Specific;
        }

        // If the root slide is not a storyline slide, or it has no interaction, the trigger's
        // conditions are left untouched.
        var slide = ss.RootSlide as IStorylineSlideBase;

        if (slide != null)
        {
            var interaction = slide.GetInteraction();

            if (interaction != null)
            {
                ITriggerConditionItem condition = null;

                // Check if the attempt count condition exists already
                foreach (var item in trigger.Conditions)
                    if (item.VariableGuid == Variables.AttemptCountGuid && item._Operator == Operators.GreaterThan)
                    {
                        condition = item;
                        break;
                    }

                // The condition is kept only for Incorrect feedback on a by-interaction
                // interaction whose attempts are not One. In every other case an existing
                // attempt-count condition is removed, so this feedback is no longer gated by
                // attempts.
                if (fst == FeedbackSlideType.Incorrect && interaction.FeedbackType == InteractionFeedbackType.ByInteraction && interaction.Attempts != InteractionAttempts.One)
                {
                    // Ensure the condition exists
                    if (condition == null)
                    {
                        condition = trigger.Conditions.AddCondition(item =>
                        {
                            item.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            item._Operator = Operators.GreaterThan;
                            item.VariableGuid = Variables.AttemptCountGuid;
                        });
                    }

                    // The threshold is refreshed on every call. For example, AttemptsCount 3 gives
                    // "attempt count greater than 3", so the trigger only passes its conditions
                    // after the third attempt.
                    condition.FloatValue1 = interaction.AttemptsCount;
                }
                else if (condition != null)
                    trigger.Conditions.Remove(condition);
            }
        }

        // Runs for every branching type, after the trigger has been updated.
        EnsureCloseSubslideTrigger(ss);
    }

    /// <summary>
    /// Gets the result feedback buttons
    /// </summary>
    public static List<IShape> GetSubSlideButtons(ISubSlide subSlide)
    {
        // A null subslide yields an empty list, not null.
        var buttons = new List<IShape>();

        if (subSlide != null)
            foreach (var shape in subSlide.Shapes)
                if (shape is IFeedBackButtonShape)
                    buttons.Add(shape);

        return buttons;
    }

    /// <summary>
    /// Gets the subslide sound if any
    /// </summary>
    public static ISound GetSubSlideSound(ISubSlide subSlide)
    {
        // Returns the first ISound among the subslide's shapes in collection order. Returns null
        // when the subslide is null or holds no sound.
        ISound sound = null;
        if (subSlide != null)
            foreach (var shape in subSlide.Shapes)
            {
                sound = shape as ISound;
                if (sound != null) break;
            }
        return sound;
    }

    /// <summary>
    /// Gets the subslide sound if any
    /// </summary>
    public static SoundFile GetSubSlideSoundFile(ISubSlide subSlide)
    {
        var sound = GetSubSlideSound(subSlide);
        if (sound == null) return null;

        // A SoundFile is built only when the sound's asset is an audio asset and a current project
        // file exists. Otherwise the result is null even though a sound shape exists.
        if (sound.Asset is IAudioAsset audioAsset && ProjectFile.Current != null)
            return new SoundFile(audioAsset.WorkingWave, audioAsset.OriginalFilename);

        return null;
    }

    /// <summary>
    /// Updates sound while dealing with undo data
    /// </summary>
    public static void UpdateSubSlideSound(ISubSlide ss, SoundFile soundFile)
    {
        // The shape collection is recorded in the undo group before any change, so both removal
        // and creation can be undone as one step.
        if (ss == null) return;

        var sound = GetSubSlideSound(ss);

        using (var undo = ss.UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateSound))
        {
            undo.Add(ss.Shapes);

            // Remove
            if (soundFile is not { HasAudio: true })
            {
                // A null soundFile, or one without audio, means removal. The existing sound is
                // taken out of its collection, notified and disposed. The method returns here even
                // when there was no sound to remove.
                if (sound != null)
                {
                    sound.Shapes.Remove(sound);
                    sound.NotifyRemoved();
                    sound.Dispose();
                }
                return;
            }

            // Set / Update
            if (soundFile is { HasAudio: true })
            {
                // A fresh audio asset is created from the file on every update, even when a sound
                // shape already exists and only its asset changes.
                var audioasset = ss.Project.Assets.CreateAudioAsset(soundFile.FileName,
                    soundFile.OriginalFileName, AudioImportSource.File, waveFileName: soundFile.FileName);

                // If the asset cannot be created, the existing sound is left unchanged.
                if (audioasset == null) return;

                if (sound == null)
                {
                    // Only when the subslide has no sound yet is a CompositeSound created,
                    // initialized with this subslide and the new asset.
                    sound = ShapeFactory.Create<CompositeSound>(shape =>
                    {
                        shape.Initialize(ss, audioasset, null);
                    });
                }

                if (sound == null) return;

                // Both a newly created sound and an existing one receive the new asset here.
                sound.ChangeAsset(audioasset);
                sound.NotifyAssetChanged();
            }

            // The slide is lengthened to fit the sound but never shortened. For example, a 3 s
            // slide with a 5 s sound becomes 5 s, while a 6 s slide stays 6 s.
            if (sound != null && sound.Slide.Duration < sound.Duration)
            {
                sound.Slide.Duration = sound.Duration;
            }
        }
    }

    /// <summary>
    /// History is added before the field changes, and assigning the current value records nothing.
    /// </summary>
    public InteractionSubmissionType SubmissionType
    {
        get => submissiontype;
        set
        {
            if (submissiontype != value)
            {
                AddHistory(CaptureResources.Resources.SubmissionType);
                submissiontype = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    public Keys ShortcutKeys
    {
        get => shortcutkeys;
        set
        {
            if (shortcutkeys != value)
            {
                AddHistory(CaptureResources.Resources.ShortcutKeys);
                shortcutkeys = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// These are flags combined with OR; subclasses override this to narrow the score types
    /// offered.
    /// </summary>
    public virtual InteractionScoreType SupportedScoreTypes =>
        InteractionScoreType.None | InteractionScoreType.ByInteraction | InteractionScoreType.ByChoice;

    /// <summary>
    /// Changing to or from None rebuilds the interaction subslides: they are removed,
    /// defaultfeedback is reset and UpdateSubSlides runs. A change between two non-None types keeps
    /// the subslides. The point update runs on every change.
    /// </summary>
    public InteractionScoreType ScoreType
    {
        get => scoretype;
        set
        {
            if (scoretype != value)
            {
                using (var _ = UndoManager.BeginUndoGrouping(CaptureResources.Resources.ChangeScoreType))
                {
                    _.Add(this);

                    var supportsquiz = scoretype == InteractionScoreType.None || value == InteractionScoreType.None;
                    scoretype = value;

                    if (supportsquiz)
                    {
                        RemoveInteractionSubSlides();
                        defaultfeedback = false;
                        UpdateSubSlides();
                    }

                    UpdateScoreAfterScoreTypeChange();

                    MakeDirty();
                    NotifyChange();
                }
            }
        }
    }

    /// <summary>
    /// Only for ByInteraction scoring on a non-survey interaction. Checked check-button choices,
    /// and other choices with scoring data marked correct, get DefaultCorrectPoints when their
    /// points are 0. Points that are already non-zero are kept.
    /// </summary>
    private void UpdateScoreAfterScoreTypeChange()
    {
        if (ScoreType == InteractionScoreType.ByInteraction && !IsSurvey)
        {
            // handle the check button interactions differently
            foreach (var scoringDataProvider in Choices)
            {
                // For CheckButtonShape, we want to set the points to equal the checked state, not the original correct value.
                if (scoringDataProvider is ICheckedButton checkedCheckButtonShape)
                {
                    if (checkedCheckButtonShape.Checked 
                        && scoringDataProvider.GetScoringDataInstance().Points == 0)
                    {
                        scoringDataProvider.GetScoringDataInstance().Points = DefaultCorrectPoints;
                    }
                }
                // Other choices that have scoring data will update their point values to the correct value
                else if (scoringDataProvider.HasScoringData 
                         && scoringDataProvider.GetScoringDataInstance().Correct 
                         && scoringDataProvider.GetScoringDataInstance().Points == 0)
                {
                    scoringDataProvider.GetScoringDataInstance().Points = DefaultCorrectPoints;
                }
            }
        }
    }

    /// <summary>
    /// Surveys always report 0 and ignore assignments, but the stored value survives and reappears
    /// if the interaction stops being a survey.
    /// </summary>
    public int CorrectPoints
    {
        get => IsSurvey ? 0 : correctPoints;
        set
        {
            if (!IsSurvey && correctPoints != value)
            {
                AddHistory(CaptureResources.Resources.Points);
                correctPoints = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// Unlike CorrectPoints, this value is stored and returned for surveys too.
    /// </summary>
    public int IncorrectPoints
    {
        get => incorrectpoints;
        set
        {
            if (incorrectpoints != value)
            {
                AddHistory(CaptureResources.Resources.Points);
                incorrectpoints = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// Leaving One creates the interaction subslides. Switching to One removes an existing
    /// try-again subslide. A change between two values other than One does neither. Choice
    /// subslides are updated in every case, inside the same undo group.
    /// </summary>
    public InteractionAttempts Attempts
    {
        get => attempts;
        set
        {
            if (attempts != value)
            {
                using (var _ = UndoManager.BeginUndoGrouping(CaptureResources.Resources.Attempts))
                {
                    _.Add(this);

                    var oldvalue = attempts;
                    attempts = value;

                    if (oldvalue == InteractionAttempts.One)
                        CreateInteractionSubSlides();
                    else if (value == InteractionAttempts.One && TryAgainFeedbackSubslide != null)
                        RemoveSubSlide(TryAgainFeedbackSubslide, true);

                    UpdateChoiceSubSlides();

                    MakeDirty();
                    NotifyChange();
                }
            }
        }
    }

    /// <summary>
    /// The enum's underlying number. UpdateBranchingTrigger uses it as the attempt-count threshold.
    /// </summary>
    public int AttemptsCount => (int)Attempts;

    public bool UserMaySkip
    {
        get => usermayskip;
        set
        {
            if (usermayskip != value)
            {
                using (var _ = UndoManager.BeginUndoGrouping(CaptureResources.Resources.UserMaySkip))
                {
                    _.Add(this);
                    usermayskip = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }
    }

    /// <summary>
    /// Uses an early return for an unchanged value, and its undo label comes from the shared
    /// Resources rather than CaptureResources.
    /// </summary>
    public bool EnableRevisitNavigation
    {
        get => enableRevisitNavigation;

        set
        {
            if (enableRevisitNavigation == value)
                return;

            using (var _ = UndoManager.BeginUndoGrouping(Resources.EnablePlayerNavigation))
            {
                _.Add(this);
                enableRevisitNavigation = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// These are flags; subclasses override this to narrow the branch types offered.
    /// </summary>
    public virtual InteractionBranchType SupportedBranchTypes =>
        InteractionBranchType.None | InteractionBranchType.ByInteraction | InteractionBranchType.ByChoice;

    /// <summary>
    /// Child shapes are invalidated after the change notification so they redraw for the new branch
    /// type.
    /// </summary>
    public InteractionBranchType BranchType
    {
        get => branchtype;
        set
        {
            if (branchtype != value)
            {
                AddHistory(CaptureResources.Resources.BranchType);
                branchtype = value;
                MakeDirty();
                NotifyChange();
                InvalidateChildren();
            }
        }
    }

    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    /// <summary>
    /// By default a new choice takes the interaction's own text as its rich text.
    /// </summary>
    public virtual string ChoiceDefaultRtf => Text;

    /// <summary>
    /// Looks up the theme's default feedback layout for the feedback type and the root slide's
    /// default feedback master. If that layout has a text placeholder, it returns the placeholder's
    /// formatting with all text removed and the default font size applied. Otherwise a storyline
    /// slide falls back to its interaction's text. A null slide, or no match at all, gives an empty
    /// string.
    /// </summary>
    public static string GetFeedbackDefaultRtf(FeedbackSlideType feedbacktype, ISlideBase slide)
    {
        if (slide != null)
        {
            var layout = slide.Theme.GetDefaultFeedbackLayout(feedbacktype, slide.RootSlide.DefaultFeedbackMaster);
            var placeholder = layout?.GetPlaceholder(PlaceholderType.Text);
            if (placeholder != null)
            {
                // Get the placeholder rtf
                var rtf = placeholder.Text;

                string newvalue = null;

                // The editor is used only to strip the text while keeping its formatting, and the
                // using block disposes it.
                using (var edit = new TextEditor())
                {
                    // Load the text into a text editor control
                    edit.LoadRtfOrState(rtf);

                    // Setup the zoom factor
                    edit.Control.Document.Scale = placeholder.DocumentScaleFactor;

                    // Select all of the text
                    edit.Control.SelectAll();

                    // Remove all text from the selection
                    edit.Control.Document.Selection.Text = string.Empty;

                    // Change the font size to the default
                    edit.Control.Document.Selection.Font.Size = placeholder.GetDefaultFontSize();

                    // Get the result
                    newvalue = edit.Control.Document.State;
                }

                return newvalue;
            }

            if (slide is IStorylineSlideBase slideBase)
            {
                var interaction = slideBase.GetInteraction();
                if (interaction != null) 
                    return interaction.Text;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Choice shapes are never removed through this rule; every other shape is left to the base
    /// decision.
    /// </summary>
    protected override bool ShouldRemoveShape(IShape shape)
    {
        return !ChoiceShapes.Contains(shape) && base.ShouldRemoveShape(shape);
    }

    /// <summary>
    /// The add button disappears once the choice count reaches MaxChoices.
    /// </summary>
    public virtual bool ShowAddButton => Choices.Count < MaxChoices;

    /// <summary>
    /// Without vertical scrolling, the button sits 30 to the right of Left and 10 below the last
    /// choice. For example, Left 100 with choices ending at 250 gives (130, 260). With scrolling,
    /// it sits 10 below the interaction itself.
    /// </summary>
    public virtual PointF AddButtonPoint
    {
        get
        {
            // Pinned Layout
            if (!VScroll)
            {
                return new PointF(Left + 30, GetBottomOfChoices(null) + 10);
            }
            // Flexible Layout
            return BottomOfInteractionAddButtonPoint;
        }
    }

    protected PointF BottomOfInteractionAddButtonPoint => new(Left, Bottom + 10);

    /// <summary>
    /// Returns Top when there are no choices. Otherwise it returns the lowest choice's bottom plus
    /// the bottom outer margin. The excluded shape lets a choice being positioned ignore its own
    /// old place.
    /// </summary>
    protected virtual float GetBottomOfChoices(IShape excludeMe)
    {
        var top = Top;
        var last = GetBottomChoice(excludeMe);
        if (last != null)
        {
            top = last.Bottom + GetChoiceOuterMargins().Bottom;
        }
        return top;
    }

    /// <summary>
    /// Gets the bottom-most choice
    /// </summary>
    private IShape GetBottomChoice(IShape excludeMe)
    {
        // Keeps the choice with the greatest Bottom. The strict comparison means that on a tie the
        // earlier shape in sorted order wins.
        IShape last = null;
        foreach (var shape in ChoiceShapes)
        {
            if (shape == excludeMe)
                continue;
            last ??= shape;
            if (shape.Bottom > last.Bottom)
            {
                last = shape;
            }
        }
        return last;
    }

    /// <summary>
    /// Builds a new sorted list on each access, so changing it does not change the choices.
    /// Providers that are not shapes are skipped.
    /// </summary>
    public virtual List<IShape> ChoiceShapes
    {
        get
        {
            var list = new List<IShape>();
            foreach (var item in Choices)
            {
                if (item is IShape shape)
                {
                    list.Add(shape);
                }
            }

            list.Sort(new VerticalChoiceComparer());
            return list;
        }
    }

    /// <summary>
    /// Returns the choices whose Correct flag equals getcorrect, skipping choices with no scoring
    /// data instance.
    /// </summary>
    public List<IShape> GetChoiceShapes(bool getcorrect)
    {
        var list = new List<IShape>();
        foreach (var item in Choices)
        {
            if (item is not IShape shape) continue;
            var data = ((IScoringDataProvider)shape).GetScoringDataInstance();
            if (data is not { Correct: var c } || c != getcorrect) continue;
            list.Add(shape);
        }
        return list;
    }

    /// <summary>
    /// Gets a list of choices that are associated with the interaction
    /// </summary>
    public virtual IList<IScoringDataProvider> Choices
    {
        get
        {
            // A new list on every call. When ChoiceContainer is null the result is empty, and only
            // children that pass IsCompatibleChoiceType are included.
            var list = new List<IScoringDataProvider>();
            if (ChoiceContainer != null)
            {
                foreach (var shape in ChoiceContainer.Children.AsReadOnly())
                {
                    if (IsCompatibleChoiceType(shape))
                        list.Add((IScoringDataProvider)shape);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// An empty hook; subclasses override it to react when a choice's properties are opened.
    /// </summary>
    public virtual void ChoicePropertiesClicked(IShape choice)
    {

    }

    /// <summary>
    /// A counter rather than a flag, so nested import calls work. For example, two BeginImporting
    /// calls and one EndImporting still leave Importing true.
    /// </summary>
    public void BeginImporting()
    {
        importingCount++;
    }

    public void EndImporting()
    {
        importingCount--;
    }

    protected bool Importing => importingCount > 0;

    protected bool Pasting
    {
        get
        {
            // False whenever the slide, slide collection or scene along the chain is null.
            return Slide?.Slides?.Scene?.SlidePasting == true;
        }
    }

    /// <summary>
    /// Sets the adding flag and suspends stage layout. AddChoice pairs this with EndAddingChoice in
    /// a finally block so layout is always resumed.
    /// </summary>
    protected void BeginAddingChoice()
    {
        addingchoice = true;

        // Suspend layout
        var stage = BaseCommand.Stage;
        if (stage != null && stage.IsHandleCreated)
        {
            // IMPORTANT: We cannot call directly, we have to call via Invoke because when the quiz is added to a completely new or existing slide
            // the handle for the Stage is created on the thread that created the slide and we are unable
            // to call Suspend without an exception
            stage.Invoke(new StageHandler(stage.SuspendLayout));
        }
    }

    protected void EndAddingChoice()
    {
        // The flag is cleared even when the stage has no handle, so AddingChoice cannot stay true
        // after a failed add.
        addingchoice = false;

        // Resume layout
        var stage = BaseCommand.Stage;
        if (stage != null && stage.IsHandleCreated)
        {
            // IMPORTANT: We cannot call directly, we have to call via Invoke because when the quiz is added to a completely new or existing slide
            // the handle for the Stage is created on the thread that created the slide and we are unable
            // to call Resume without an exception
            stage.Invoke(new StageHandler(stage.ResumeLayout));
        }
    }

    /// <summary>
    /// By default choices are children of the interaction itself; subclasses can point this at
    /// another container.
    /// </summary>
    protected virtual IShape ChoiceContainer => this;

    /// <summary>
    /// Wraps the protected overload in one more undo group, and turns feedback off on the newly
    /// created choice.
    /// </summary>
    public virtual IScoringDataProvider AddChoice()
    {
        using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.AddChoice))
        {
            var inst = AddChoice(null);
            inst.GetScoringDataInstance().ShowFeedback = false;
            return inst;
        }
    }

    protected bool AddingChoice => addingchoice;

    /// <summary>
    /// Clears the selection, then either creates a new choice or adopts the given one. The choice
    /// is then placed, the interaction resized and ChoiceAdded raised, all within one undo group
    /// and with layout suspended. Scrolling to and selecting the shape happen after the group
    /// closes.
    /// </summary>
    protected IScoringDataProvider AddChoice(IScoringDataProvider choice)
    {
        Select(Drawing.Imaging.SelectionReason.ClearAll);

        IScoringDataProvider inst;
        IShape shape;

        using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.AddChoice))
        {
            undo.Add(Shapes);

            BeginAddingChoice();

            // A null argument creates the choice through AddChoiceInternal, with
            // InitScoringDataProvider as its initializer. A given choice is instead added to the
            // undo group and initialized explicitly below.
            try
            {
                // Create
                inst = choice ?? AddChoiceInternal(InitScoringDataProvider);

                shape = inst as IShape;

                if (choice != null)
                {
                    if (shape != null)
                    {
                        // Add the choice to history if we are adding another interaction countainer
                        undo.Add(shape);
                    }
                    // Update property system, history, parent pointers, and position
                    InitScoringDataProvider(choice as IShape);
                }

                // The interaction is resized after the choice has its position and before
                // listeners are told about it.
                EnsureInteractionSize(false);

                OnChoiceAdded(new InteractionChoiceEventArgs(new List<IScoringDataProvider> { inst }));
            }
            finally
            {
                // Always resumes layout and clears the adding flag, even if creation throws.
                EndAddingChoice();
            }
        }

        // A provider that is not a shape is returned without being scrolled to or selected.
        if (shape != null)
        {
            ScrollShapeIntoView(shape, true);
            shape.SelectOnly(ShapeSelectionReason.Added);
        }
        return inst;
    }

    /// <summary>
    /// Sets the parent interaction type only when it is missing, so a choice moved from another
    /// interaction keeps its key. Parent is set before positioning, and positioning uses this
    /// interaction's geometry. The location is saved after positioning and before formatting.
    /// </summary>
    private void InitScoringDataProvider(IShape scoringDataProvider)
    {
        ((IScoringDataProvider)scoringDataProvider).GetScoringDataInstance();
        if (scoringDataProvider is IShape shape)
        {
            if (!shape.AdditionalProperties.Contains(ParentInteractionTypeKey))
            {
                shape.AdditionalProperties[ParentInteractionTypeKey] = InteractionTypeId;
            }

            shape.Parent = ChoiceContainer;
            shape.SendToBack();
            PositionChoiceInternal(shape);
            SaveChoiceLocation(shape);
            FormatChoice(shape);

            // Fix issue, where placeholder label would get placed outside of the shape image
            shape.UserDefinedSize = false;
        }
    }


    /// <summary>
    /// Stores the choice layer's current location.
    /// </summary>
    private void SaveChoiceLocation(IShape choice)
    {
        choice.Layer.SaveLocation();
    }

    /// <summary>
    /// By default creates a RadioButtonShape parented to this interaction. The initializer then
    /// runs and may re-parent it to ChoiceContainer.
    /// </summary>
    protected virtual IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
    {
        return ShapeFactory.Create(typeof(RadioButtonShape), Slide, choice =>
        {
            choice.Parent = this;
            initializeAction?.Invoke(choice);
        });
    }

    /// <summary>
    /// Zero margins by default; layouts that space choices override this.
    /// </summary>
    protected virtual IMargins GetChoiceOuterMargins(IShape choice = null)
    {
        return new Margins(0, 0, 0, 0);
    }

    /// <summary>
    /// Positions the specified choice
    /// </summary>
    protected virtual void PositionChoiceInternal(IShape choice)
    {
        // Get the location of the item
        var top = GetBottomOfChoices(choice);
        // For example, Left 50, Width 400, left and right margins 10, top margin 5 and choices
        // ending at 120 give a rectangle of (60, 125, 380, current height).
        var margins = GetChoiceOuterMargins(choice);

        choice.Location = new RectangleF(Left + margins.Left, top + margins.Top, Width - (margins.Left + margins.Right), choice.Height);

        // The height is then fitted to the text. With uniform layout, every choice may be
        // repositioned afterwards.
        SizeChoiceToFitText(choice);

        if (UsesUniformLayout)
        {
            DoUniformLayout();
        }
    }

    /// <summary>
    /// Handles formatting a single button action.
    /// </summary>
    /// <remarks>Saving and loading the text is to circumvent rich text box differences between frameworks.</remarks>
    protected virtual void FormatChoice(IShape choice)
    {
        // Only text boxes with no plain text get the interaction's rich text, with its
        // right-to-left setting applied. The location is saved first and restored afterwards,
        // because setting the text can move or size the shape.
        if (choice == null) return;
        
        choice.PlaceholderType = PlaceholderType.Content;
        var rect = choice.Location;

        if (choice is ITextBoxBase textbox)
        {
            if (textbox.PlainText.Length == 0)
            {
                using (var hold = new TextEditor())
                {
                    // Load the button rtf
                    hold.LoadRtfOrState(Text);

                    // apply text direction of the parent interaction to the rtf
                    hold.Control.SelectAll();
                    hold.Control.Document.Selection.Paragraph.RightToLeft = RightToLeft;
                    textbox.Text = hold.Control.Document.State;
                }

                textbox.RightToLeft = RightToLeft;
            }
        }

        choice.Location = rect;

        ResetChoiceStates(choice);
    }

    /// <summary>
    /// Clears the user-placed placeholder flag on every non-default state, then puts back the
    /// location captured before the loop.
    /// </summary>
    public void ResetChoiceStates(IShape choice)
    {
        // Store the current location so that we can restore it later
        var currentlocation = choice.Location;

        // Reset User Positioned RadioButton Alternative placeholders
        foreach (var childState in choice.States)
        {
            if (childState.IsDefault == false)
            {
                childState.DefaultShape.UserPlaceholderLocation = false;
            }
        }

        // Restore the location so that we don't move when sized based on the content
        choice.Location = currentlocation;
    }

    /// <summary>
    /// Subclasses extend this; the base only raises a change notification.
    /// </summary>
    protected virtual void OnChoiceAdded(InteractionChoiceEventArgs e)
    {
        NotifyChange();
    }

    /// <summary>
    /// Removes the choice
    /// </summary>
    public void RemoveChoice(IScoringDataProvider choice, bool addToHistory = true)
    {
        // With history, the interaction and its shape collection are recorded in one undo group.
        // Without it, the removal is recorded by no group of its own.
        if (addToHistory)
        {
            using (var undo = UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveChoice))
            {
                undo.Add(this);
                undo.Add(Shapes);

                RemoveChoiceInternal(choice);
            }
        }
        else
        {
            RemoveChoiceInternal(choice);
        }
    }
    protected virtual void RemoveChoiceInternal(IScoringDataProvider choice)
    {
        // Providers that are not shapes are ignored. The parent is cleared before the shape leaves
        // the collection.
        if (choice is IShape shape)
        {
            shape.Parent = null;
            Shapes.Remove(shape);
        }
    }

    /// <summary>
    /// Called by base classes to notify that an alternative has been deleted
    /// </summary>
    public void NotifyChoiceRemoved(InteractionChoiceEventArgs e)
    {
        // Lets subclasses raise OnChoiceRemoved. RemoveChoice itself does not call it.
        OnChoiceRemoved(e);
    }
    #endregion
}
