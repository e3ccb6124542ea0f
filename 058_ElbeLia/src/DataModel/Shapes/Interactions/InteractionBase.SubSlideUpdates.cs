/*
 * Adds submission-type editing and static helpers that keep an interaction's feedback subslides in
 * step with its settings: their feedback text boxes, buttons, branching triggers and sound. A
 * subslide's branching lives in one trigger found by GetSubSlideTrigger, searched first among the
 * subslide's own OnEnd triggers and then among its feedback buttons' triggers. HasBranching and
 * PopulateShapeBranchingData read that trigger into a flag or an IBranchingData, and
 * UpdateBranchingTrigger writes a ShapeBranchingType back into it. FixUpSubslide is the main
 * entry: review subslides go to their own path, others gain or lose text box, title and buttons
 * depending on whether the feedback text is empty, and then get their text and branching trigger
 * applied. UpdateSubSlideSound replaces, creates or removes a subslide's sound shape inside one
 * undo group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using ElbeLia.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.DataModel.Shapes.Interactions;

public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape
    where TModel : InteractionBaseShapeModel, new()
{
    /// <summary>
    /// How the interaction's answer is submitted, stored on the model's properties rather than on
    /// the shape.
    /// </summary>
    public InteractionSubmissionType SubmissionType
    {
        get => Model.Properties.SubmissionType;
        set
        {
            // Setting the same value again does nothing, so it registers no undo step and raises
            // no change notification.
            if (Model.Properties.SubmissionType != value)
            {
                // The undo step is registered before the model is changed so that it can capture
                // the old value.
                this.RegisterUndo(CaptureResources.Resources.SubmissionType);
                Model.Properties.SubmissionType = value;
                MakeDirty();
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// Finds the trigger that decides where a subslide leads. The subslide's own OnEnd triggers are
    /// searched first, and only the four navigation actions count. Only if none matches are the
    /// feedback buttons searched for an OnClick trigger with one of those actions. When
    /// includeHideTrigger is true, a button's ShowHideSlide trigger is also accepted, with any
    /// event, if no navigation trigger has been found. Returns null when nothing matches.
    /// </summary>
    public static ITriggerBase? GetSubSlideTrigger(ISubSlide subSlide, bool includeHideTrigger)
    {
        ITriggerBase? trigger = null;
        foreach (var t in subSlide.Triggers)
        {
            if (t.Data.OnStringEvent == "OnEnd")
            {
                if (t.Data.Action == Action.JumpToSlide ||
                    t.Data.Action == Action.JumpToScene ||
                    t.Data.Action == Action.ReviewBack ||
                    t.Data.Action == Action.FailWithResults)
                {
                    trigger = t;
                    break;
                }
            }
        }
        // Button triggers are only looked at when the subslide itself has no OnEnd navigation
        // trigger.
        if (trigger == null)
        {
            foreach (var shape in GetSubSlideButtons(subSlide))
            {
                foreach (var t in shape.Triggers)
                {
                    if (t.Data.OnStringEvent == "OnClick")
                    {
                        if (t.Data.Action == Action.JumpToSlide ||
                            t.Data.Action == Action.JumpToScene ||
                            t.Data.Action == Action.ReviewBack ||
                            t.Data.Action == Action.FailWithResults)
                        {
                            trigger = t;
                            break;
                        }
                    }
                }
                // The hide fallback is checked per button and only while trigger is still null, so
                // a navigation trigger always takes precedence over a hide trigger.
                if (includeHideTrigger && trigger == null)
                {
                    foreach (var t in shape.Triggers)
                    {
                        if (t.Data.Action == Action.ShowHideSlide)
                        {
                            trigger = t;
                            break;
                        }
                    }
                }
            }
        }
        return trigger;
    }

    /// <summary>
    /// Reports whether the subslide's trigger leads somewhere other than simply onward. For
    /// example, a JumpToSlide trigger with subtype SlideFromProject and an empty JumpToSlideGuid
    /// gives false, while the same trigger with a set guid gives true. Hide triggers are searched
    /// for, but no branch below matches ShowHideSlide, so they give false.
    /// </summary>
    public static bool HasBranching(ISubSlide ss, FeedbackSlideType slideType)
    {
        bool branching = false;
        var trigger = GetSubSlideTrigger(ss, true);
        if (trigger != null)
        {
            if (trigger.Data.Action == Action.JumpToSlide)
            {
                if (trigger.Data.ActionSubType == ActionSubType.Previous)
                {
                    branching = true;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.SlideFromProject
                    && trigger.Data.JumpToSlideGuid != Guid.Empty)
                {
                    branching = true;
                }
                // A Close subtype only counts as branching on pass/fail feedback; on other
                // feedback types it gives false.
                if (slideType == FeedbackSlideType.PassFail && trigger.Data.ActionSubType == ActionSubType.Close)
                {
                    branching = true;
                }
            }
            else if (trigger.Data.Action == Action.JumpToScene)
            {
                if (trigger.Data.ActionSubType == ActionSubType.Previous)
                {
                    branching = true;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Scene
                    && trigger.Data.JumpToSceneGuid != Guid.Empty)
                {
                    branching = true;
                }
            }
            else if (trigger.Data.Action == Action.ReviewBack)
            {
                branching = true;
            }
            else if (trigger.Data.Action == Action.FailWithResults)
            {
                branching = true;
            }
        }
        return branching;
    }

    /// <summary>
    /// Translates the subslide's trigger into a ShapeBranchingType and, for slide and scene jumps,
    /// a target guid. Each matching case returns at once; when no trigger is found or no case
    /// matches, sd is left as the caller passed it.
    /// </summary>
    public static void PopulateShapeBranchingData(ISubSlide subSlide,
        ref IBranchingData sd, FeedbackSlideType feedbackSlideType)
    {
        var trigger = GetSubSlideTrigger(subSlide, true);
        if (trigger != null)
        {
            if (trigger.Data.Action == Action.JumpToSlide)
            {
                if (trigger.Data.ActionSubType == ActionSubType.Close)
                {
                    sd.BranchingType = ShapeBranchingType.ReturnFromFlash;
                    return;
                }
                if (trigger.Data.ActionSubType == ActionSubType.Previous)
                {
                    sd.BranchingType = ShapeBranchingType.Previous;
                    return;
                }
                if (trigger.Data.ActionSubType == ActionSubType.SlideFromProject)
                {
                    // On pass/fail feedback, SlideFromProject always maps to Slide and keeps the
                    // guid even when it is empty; on other types an empty guid maps to NextSlide
                    // instead.
                    if (feedbackSlideType == FeedbackSlideType.PassFail)
                    {
                        sd.BranchingType = ShapeBranchingType.Slide;
                        sd.BranchGuid = trigger.Data.JumpToSlideGuid;
                        return;
                    }
                    if (trigger.Data.JumpToSlideGuid == Guid.Empty)
                    {
                        sd.BranchingType = ShapeBranchingType.NextSlide;
                        return;
                    }
                    sd.BranchingType = ShapeBranchingType.Slide;
                    sd.BranchGuid = trigger.Data.JumpToSlideGuid;
                    return;
                }
            }
            else if (trigger.Data.Action == Action.JumpToScene)
            {
                if (trigger.Data.ActionSubType == ActionSubType.Close)
                {
                    sd.BranchingType = ShapeBranchingType.NextSceneNoFlash;
                    return;
                }
                if (trigger.Data.ActionSubType == ActionSubType.Previous)
                {
                    sd.BranchingType = ShapeBranchingType.PreviousScene;
                    return;
                }
                if (trigger.Data.ActionSubType == ActionSubType.Scene)
                {
                    sd.BranchingType = ShapeBranchingType.Scene;
                    sd.BranchGuid = trigger.Data.JumpToSceneGuid;
                    return;
                }
            }
            else if (trigger.Data.Action == Action.ShowHideSlide)
            {
                // A hide trigger becomes Slide with an empty guid, which UpdateBranchingTrigger
                // turns back into a SelfHide ShowHideSlide trigger, so the pair round-trips.
                sd.BranchingType = ShapeBranchingType.Slide;
                sd.BranchGuid = Guid.Empty;
                return;
            }
            else if (trigger.Data.Action == Action.ReviewBack)
            {
                // Both ReviewBack and FailWithResults triggers are reported as FailWithResults.
                sd.BranchingType = ShapeBranchingType.FailWithResults;
                return;
            }
            else if (trigger.Data.Action == Action.FailWithResults)
            {
                sd.BranchingType = ShapeBranchingType.FailWithResults;
            }
        }
    }

    /// <summary>
    /// Returns the first shape of Body placeholder type that is a text box, whether or not it is
    /// still bound to a placeholder. A Body shape that is not a text box is skipped and the search
    /// goes on. A null subslide or no match gives null.
    /// </summary>
    public static ITextBox? GetSubSlideFeedbackTextBox(ISubSlide subSlide)
    {
        ITextBox? tb = null;
        if (subSlide != null)
        {
            foreach (var shape in subSlide.Shapes)
            {
                if (shape.PlaceholderType == PlaceholderType.Body)
                {
                    tb = shape as ITextBox;
                    if (tb != null)
                    {
                        break;
                    }
                }
            }
        }
        return tb;
    }

    /// <summary>
    /// Same search as the body text box, but for the Title placeholder type.
    /// </summary>
    public static ITextBox? GetSubSlideFeedbackTitleBox(ISubSlide subSlide)
    {
        ITextBox? tb = null;
        if (subSlide != null)
        {
            foreach (var shape in subSlide.Shapes)
            {
                if (shape.PlaceholderType == PlaceholderType.Title)
                {
                    tb = shape as ITextBox;
                    if (tb != null)
                    {
                        break;
                    }
                }
            }
        }
        return tb;
    }

    /// <summary>
    /// Keeps a review subslide's feedback shape in line with plain: empty or null text removes the
    /// real shape and restores the Body placeholder, and non-empty text turns the Body placeholder
    /// into a shape if no shape exists yet.
    /// </summary>
    public static void UpdateReviewSubSlide(ISubSlide ss, string plain)
    {
        // Only a real shape counts here, not an IPlaceholder, since a bare placeholder carries no
        // feedback.
        IShape? GetReviewFeedbackShape(ISubSlide b)
            => b.Shapes.FirstOrDefault(sh => sh is not IPlaceholder && sh.PlaceholderType == PlaceholderType.Body);

        // The shape is taken out of the subslide before it is deleted, and the layout's Body
        // placeholder is then put back so the subslide is not left without one.
        void RemoveReviewFeedbackShape(ISubSlide subslide, IShape feedbackShape)
        {
            subslide.Shapes.Remove(feedbackShape);
            feedbackShape.Delete();

            //put back the placeholders
            CreateReviewPlaceholders(subslide);
        }

        var feedbackShape = GetReviewFeedbackShape(ss);
        if (string.IsNullOrEmpty(plain))
        {
            if (feedbackShape != null)
            {
                RemoveReviewFeedbackShape(ss, feedbackShape);
            }
            return;
        }

        if (!string.IsNullOrEmpty(plain))
        {
            if (feedbackShape == null)
            {
                feedbackShape = ReplacePlaceHolder(FeedbackSlideType.Review, ss.GetPlaceholder(PlaceholderType.Body), ss);
            }
        }
    }

    /// <summary>
    /// Re-creates the Body placeholder from the subslide's layout. Nothing happens if the layout
    /// has no Body placeholder or the subslide already shows one, so repeated calls do not add
    /// duplicates.
    /// </summary>
    private static void CreateReviewPlaceholders(ISubSlide subslide)
    {
        void instantiatePlaceholder(IPlaceholder? placeHolder)
        {
            if (placeHolder == null ||
                subslide.GetPlaceholder(placeHolder.PlaceholderType) != null)
            {
                return;
            }

            // The new shape is bound to the placeholder, given its subtype and laid out at the
            // placeholder's location, so it matches a placeholder created by the layout.
            var shape = placeHolder.CreateShape(subslide);
            shape.SetPlaceholder(placeHolder);
            shape.PlaceHolderSubType = placeHolder.PlaceHolderSubType;
            shape.PerformLayout(placeHolder.Location);
        }

        instantiatePlaceholder(subslide.Layout.GetPlaceholder(PlaceholderType.Body));
    }

    /// <summary>
    /// Review variant of FixUpSubslide: empty plain text removes the feedback text box, and any
    /// other text makes sure one exists and applies text, links and triggers to it. Unlike
    /// UpdateReviewSubSlide, removal here does not put the Body placeholder back.
    /// </summary>
    private static void FixUpReviewSubslide(ISubSlide ss, string text, IHyperlinkList hyperlinks, List<ITriggerBase> triggers)
    {
        var plainText = GetPlainText(text);

        ITextBox? feedbackShape = null;
        //who cares about placeholders, we just want the underlying textbox
        foreach (var shape in ss.Shapes)
        {

            // The loop stops at the first Body-type shape; if that shape is not a text box,
            // feedbackShape stays null and a new review shape is created below.
            if (shape.PlaceholderType == PlaceholderType.Body)
            {
                feedbackShape = shape as ITextBox;
                break;
            }
        }

        // Emptiness is judged on the plain text, so text that holds only formatting still counts
        // as empty.
        if (plainText.Length == 0)
        {
            if(feedbackShape != null)
            {
                ss.Shapes.Remove(feedbackShape);
                feedbackShape.Delete();
            }
            return;
        }

        if (feedbackShape == null)
        {
            feedbackShape = CreateReviewShape(ss);
        }

        ApplyTextAndLinks(feedbackShape, text, hyperlinks, triggers);
    }

    /// <summary>
    /// Main update for a feedback subslide after the interaction's feedback text or branching
    /// changes. A null subslide is ignored. Review subslides take the review path and return
    /// without touching the branching trigger. For the other types, empty text strips feedback
    /// shapes only when ShouldChangeFeedback allows it, non-empty text adds the missing text box,
    /// title and button, and both cases end by applying the text and the branching trigger.
    /// </summary>
    public static void FixUpSubslide(ISubSlide? ss, string text, FeedbackSlideType fst,
        ShapeBranchingType bt, Guid branchGuid, IHyperlinkList hyperlinks, List<ITriggerBase> triggers,
        IInteractionBaseShape interaction)
    {
        if (ss != null)
        {
            if (fst == FeedbackSlideType.Review)
            {
                FixUpReviewSubslide(ss, text, hyperlinks, triggers);
                return;
            }
            string plainText = GetPlainText(text);
            ITextBox? tb = GetSubSlideFeedbackTextBox(ss);
            ITextBox? tbTitle = GetSubSlideFeedbackTitleBox(ss);
            if (plainText == string.Empty)
            {
                // Feedback is stripped only from a subslide still on its default layout with a
                // placeholder-bound text box; an edited subslide keeps its shapes.
                if (ShouldChangeFeedback(ss, fst))
                {
                    if (tb != null)
                    {
                        ss.Shapes.Remove(tb);
                        tb = null;
                    }
                    if (tbTitle != null)
                    {
                        ss.Shapes.Remove(tbTitle);
                        tbTitle = null;
                    }
                    foreach (var shape in GetSubSlideButtons(ss))
                    {
                        ss.Shapes.Remove(shape);
                    }
                    // Clearing the layout leaves the subslide with no feedback layout once its
                    // text, title and buttons are gone.
                    ss.Layout = null;
                    //we don't want to have the duration hard coded if there is not sound. 
                    var mySound = GetSubSlideSound(ss);
                    // Without sound the subslide gets a fixed 250 duration; with sound its
                    // duration is set to the sound's EndTime, e.g. a sound ending at 3200 gives
                    // 3200.
                    if (mySound == null)
                    {
                        ss.Duration = 250;
                    }
                    else
                    {
                        //make sure subslides match sound
                        if (ss.Duration != mySound.EndTime)
                        {
                            ss.Duration = mySound.EndTime;
                        }
                    }
                }
            }
            else
            {
                // A subslide with neither text box nor title that still uses the generic default
                // feedback layout is moved to the default layout for this feedback type.
                if (tb == null && tbTitle == null && ss.Layout == interaction.Slide.Theme.GetDefaultFeedbackLayout(FeedbackSlideType.Generic,
                    ss.RootSlide.DefaultFeedbackMaster))
                {
                    //its an early project 
                    ss.Layout = null;
                    ss.Layout = interaction.Slide.Theme.GetDefaultFeedbackLayout(fst, ss.RootSlide.DefaultFeedbackMaster);
                }
                // Only when no body text box exists are the duration, trigger, button and
                // placeholders set up; an existing text box is reused as it is.
                if (tb == null)
                {
                    // Raises short durations to 5000 and leaves longer ones alone, e.g. 3000
                    // becomes 5000 while 8000 stays 8000.
                    if (ss.Duration < 5000)
                    {
                        ss.Duration = 5000;
                    }
                    //the previous trigger could have been for anything
                    //so get it anyway, then re-create the close trigger
                    var previousTrigger = GetSubSlideTrigger(ss, false);
                    // Only a trigger owned by the subslide itself is removed; a trigger found on a
                    // button is left in place.
                    if (previousTrigger != null && ss.Triggers.Contains(previousTrigger))
                    {
                        ss.Triggers.Remove(previousTrigger);
                    }
                    // A second lookup finds the next candidate trigger, which then takes over the
                    // action and subtype of the one found before.
                    var jumpTrigger = GetSubSlideTrigger(ss, false);
                    if (jumpTrigger != null)
                    {
                        jumpTrigger.Data.Action = previousTrigger.Data.Action;
                        jumpTrigger.Data.ActionSubType = previousTrigger.Data.ActionSubType;
                    }
                    var feedbackButtonType = GetFeedbackButton(fst);
                    if (feedbackButtonType.HasValue)
                    {
                        var type = feedbackButtonType.Value;
                        Guid feedbackGuid = Guid.Empty;
                        // The button is given the guid of the interaction's results feedback
                        // subslide when there is one, otherwise an empty guid.
                        if (interaction.ResultsFeedbackSubSlide != null)
                        {
                            feedbackGuid = interaction.ResultsFeedbackSubSlide.Guid;
                        }
                        // A button is only created when the subslide has no feedback button yet,
                        // so repeated calls do not stack buttons.
                        if (GetSubSlideButtons(ss).Count == 0)
                        {
                            CreateButton(ss, type, feedbackGuid, fst);
                        }
                    }
                    ReplacePlaceHolder(fst, ss.GetPlaceholder(PlaceholderType.Body), ss);
                    // The body text box is looked up again because ReplacePlaceHolder has just
                    // created it from the placeholder.
                    tb = GetSubSlideFeedbackTextBox(ss);
                    if (tbTitle == null)
                    {
                        ReplacePlaceHolder(fst, ss.GetPlaceholder(PlaceholderType.Title), ss, true);
                    }
                }
            }

            ApplyTextAndLinks(tb, text, hyperlinks, triggers);
            UpdateBranchingTrigger(ss, fst, bt, branchGuid);
        }
    }

    /// <summary>
    /// A null subslide counts as changeable; otherwise the subslide must still use the default
    /// layout for its feedback type and must not have been modified.
    /// </summary>
    public static bool ShouldChangeFeedback(ISubSlide ss, FeedbackSlideType feedbackType)
    {
        if (ss == null)
        {
            return true;
        }
        return UsesDefaultLayout(ss, feedbackType) && !LayoutModified(ss);
    }

    /// <summary>
    /// Counts a subslide as modified when it has no body text box or its text box is no longer
    /// bound to a placeholder. A null subslide counts as unmodified.
    /// </summary>
    private static bool LayoutModified(ISubSlide ss)
    {
        if (ss == null)
        {
            return false;
        }
        var textBox = GetSubSlideFeedbackTextBox(ss);
        if (textBox == null)
        {
            return true;
        }
        if (textBox.Placeholder == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the subslide's layout with the theme's default feedback layout for this type and
    /// the root slide's default feedback master.
    /// </summary>
    private static bool UsesDefaultLayout(ISubSlide ss, FeedbackSlideType feedbackType)
    {
        if (ss == null)
        {
            return false;
        }
        //if matches the default theme, yes upgrade
        if (ss.Slide.Theme.GetDefaultFeedbackLayout(feedbackType, ss.RootSlide.DefaultFeedbackMaster) == ss.Layout)
        {
            return true;
        }
        return false;
    }

    private static void ApplyTextAndLinks(ITextBox? tb, string text, IHyperlinkList hyperlinks, List<ITriggerBase> triggers)
    {
    }

    /// <summary>
    /// Writes the branching type into the subslide's trigger, creating a new OnEnd trigger on the
    /// subslide if none is found. Hide triggers are only looked for on pass/fail feedback, so for
    /// other types a button's ShowHideSlide trigger is not reused. Any type not listed below leaves
    /// the action untouched.
    /// </summary>
    public static void UpdateBranchingTrigger(ISubSlide ss, FeedbackSlideType fst,
        ShapeBranchingType bt, Guid branchGuid)
    {
        var trigger = GetSubSlideTrigger(ss, fst == FeedbackSlideType.PassFail);
        if (trigger == null)
        {
            trigger = TriggerBaseCreator.Create();
            ss.Triggers.Add(trigger);
            trigger.Data.OnStringEvent = "OnEnd";
        }
        if (bt == ShapeBranchingType.ReturnFromFlash)
        {
            trigger.Data.Action = Action.JumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.Close;
        }
        else if (bt == ShapeBranchingType.Previous)
        {
            trigger.Data.Action = Action.JumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.Previous;
        }
        else if (bt == ShapeBranchingType.Slide)
        {
            // Slide with an empty guid means hide this subslide and continue, so the trigger hides
            // the subslide by its own guid instead of jumping.
            if (branchGuid == Guid.Empty)
            {
                trigger.Data.Action = Action.ShowHideSlide;
                trigger.Data.ActionSubType = ActionSubType.SelfHide;
                trigger.Data.HideSubSlideGuid = ss.Guid;
            }
            else
            {
                trigger.Data.Action = Action.JumpToSlide;
                trigger.Data.ActionSubType = ActionSubType.SlideFromProject;
                trigger.Data.JumpToSlideGuid = branchGuid;
            }
        }
        else if (bt == ShapeBranchingType.NextSceneNoFlash)
        {
            trigger.Data.Action = Action.JumpToScene;
            trigger.Data.ActionSubType = ActionSubType.Close;
        }
        else if (bt == ShapeBranchingType.PreviousScene)
        {
            trigger.Data.Action = Action.JumpToScene;
            trigger.Data.ActionSubType = ActionSubType.Previous;
        }
        else if (bt == ShapeBranchingType.Scene)
        {
            trigger.Data.Action = Action.JumpToScene;
            trigger.Data.ActionSubType = ActionSubType.Scene;
            trigger.Data.JumpToSceneGuid = branchGuid;
        }
        else if (bt == ShapeBranchingType.NextSlide)
        {
            trigger.Data.Action = Action.JumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.SlideFromProject;
            trigger.Data.JumpToSlideGuid = Guid.Empty;
        }
        else if (bt == ShapeBranchingType.FailWithResults)
        {
            trigger.Data.Action = Action.FailWithResults;
            trigger.Data.ActionSubType = ActionSubType.SlideFromProject;
        }
        //update the special case where it failed and its the first time
        if (ss.RootSlide is IStorylineSlideBase sl)
        {
            var interaction = sl.GetInteraction();
            if (interaction != null)
            {
                //update the attempt count. it will updae elsewhere if its a failure
                ITriggerConditionItem? attCondition = null;
                // Looks for an existing attempt-count condition with the <= operator so that it is
                // updated in place rather than added twice.
                foreach (var c in trigger.Conditions)
                {
                    if (c.VariableGuid == Variables.AttemptCountGuid && c._Operator == Operators.LessThanOrEqualTo)
                    {
                        attCondition = c;
                        break;
                    }
                }
                // Incorrect feedback on a single-attempt interaction that allows more than one
                // attempt is limited to the allowed attempts; e.g. AttemptsCount 3 yields the
                // condition attempt count <= 3. In every other case any such condition is removed.
                if (fst == FeedbackSlideType.Incorrect &&
                    interaction.FeedbackType == InteractionFeedbackType.SingleAttempt
                    && interaction.Attempts != InteractionAttempts.OneAttempt)
                {
                    if (attCondition == null)
                    {
                        attCondition = trigger.Conditions.AddCondition(item =>
                        {
                            item.TriggerConditionDataType = TriggerConditionDataType.FloatValue;
                            item._Operator = Operators.LessThanOrEqualTo;
                            item.VariableGuid = Variables.AttemptCountGuid;
                        });
                    }
                    attCondition.FloatValue1 = interaction.AttemptsCount;
                }
                else
                {
                    if (attCondition != null)
                    {
                        trigger.Conditions.Remove(attCondition);
                    }
                }
            }
        }

        //if old project, make sure that next trigger is in place
        EnsureCloseSubslideTrigger(ss);
    }

    /// <summary>
    /// Collects every feedback button shape on the subslide in shape order; a null subslide gives
    /// an empty list, never null.
    /// </summary>
    public static List<IShape> GetSubSlideButtons(ISubSlide subSlide)
    {
        var shapes = new List<IShape>();
        if (subSlide != null)
        {
            foreach (var shape in subSlide.Shapes)
            {
                if (shape is IFeedBackButtonShape)
                {
                    shapes.Add(shape);
                }
            }
        }
        return shapes;
    }

    /// <summary>
    /// Returns the first sound shape on the subslide, or null when there is none or the subslide is
    /// null.
    /// </summary>
    public static ISound? GetSubSlideSound(ISubSlide subSlide)
    {
        ISound? mySound = null;
        if (subSlide != null)
        {
            foreach (var shape in subSlide.Shapes)
            {
                mySound = shape as ISound;
                if (mySound != null)
                {
                    break;
                }
            }
        }
        return mySound;
    }

    /// <summary>
    /// Wraps the subslide's sound in a SoundFile built from the audio asset's working wave and
    /// original file name. Gives null when there is no sound, when its asset is not audio, or when
    /// no project file is current.
    /// </summary>
    public static SoundFile GetSubSlideSoundFile(ISubSlide? subSlide)
    {
        var dude = GetSubSlideSound(subSlide);
        if (dude == null)
        {
            return null;
        }
        if (dude.Asset is IAudioAsset aa && ProjectFile.Current != null)
        {
            return new SoundFile(aa.WorkingWave, aa.OriginalFilename);
        }
        return null;
    }

    //should probably go somewhere else, but its here for now cause it doesnt fit anywhere else. Breaks SOLID. 
    public static void UpdateSubSlideSound(ISubSlide? ss, SoundFile? soundFile)
    {
        // A null subslide is ignored before any undo group is opened.
        if (ss == null)
        {
            return;
        }
        var myExisting = GetSubSlideSound(ss);
        // All changes below share one undo group so a single undo reverts the whole sound update.
        using (var group = ss.UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateSound))
        {
            group.Add(ss.Shapes);
            //if its zero, delete and return, otherwise fall through to update
            if (soundFile == null || !soundFile.HasAudio)
            {
                if (myExisting != null)
                {
                    myExisting.Shapes.Remove(myExisting);
                    myExisting.NotifyRemoved();
                    myExisting.Dispose();
                    return;
                }
            }
            if (soundFile != null && soundFile.HasAudio)
            {//make a new asset for the sound
                // A fresh audio asset is made from the file on every update; if it cannot be
                // created, the existing sound is left unchanged.
                var soundAsset = ss.Project.Assets.CreateAudioAsset(soundFile.FileName, soundFile.OriginalFileName,
                    AudioImportSource.Recorded, null, soundFile.FileName);
                if (soundAsset == null)
                {
                    return;
                }
                //since this is the first time for the whole project
                //create the sound object, wire it up
                if (myExisting == null)
                {
                    //create the sound shape for the first time.
                    myExisting = ShapeFactory.Create<Zaldaren.Design.DataModel.Shapes.Sound>(shape =>
                    {
                        shape.Initialize(ss, soundAsset, null);
                    });
                }
                if (myExisting == null)
                {
                    return;
                }
                // Both new and existing sound shapes receive the asset and raise the asset-changed
                // notification.
                myExisting.ChangeAsset(soundAsset);
                myExisting.NotifyAssetChanged();
            }
            // The slide is lengthened to fit a longer sound but never shortened; e.g. a 4000 slide
            // with a 6500 sound becomes 6500, while a 9000 slide stays 9000.
            if (myExisting != null && myExisting.Slide.Duration < myExisting.Duration)
            {
                myExisting.Slide.Duration = myExisting.Duration;
            }
        }
    }
}
