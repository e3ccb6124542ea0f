/*
 * Manages the feedback subslides that hang off an interaction's slide. It builds review subslides
 * around a callout text shape, removes interaction-level and per-choice subslides, and keeps each
 * feedback subslide's layout, text boxes, buttons and exit trigger in line with its feedback type
 * and branching. Subslide shape and timing events are hooked so that edits inside a feedback
 * subslide call NotifyChange, except while creatingSubSlide is set. Branching is stored as a
 * trigger: GetSubSlideTrigger finds it, HasBranching and PopulateShapeBranchingData read it back,
 * and UpdateChoiceSubSlide and FixUpSubslide write it through UpdateBranchingTrigger. Layouts are
 * swapped only while a subslide still has an unedited default layout.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Design;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes;

public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape, INotifyCheckedChanged
{
    #region Feedback Subslides

    #region Shape Creation

    /// <summary>
    /// Resets the subslide to the default review feedback layout and adds a rounded rectangular
    /// callout with its vertex hidden. When the layout supplies a body placeholder, the callout is
    /// bound to it and takes its font, colours, alignment and shadow. The new callout is returned,
    /// but both callers in this file ignore the return value.
    /// </summary>
    private static ITextBox CreateReviewShape(ISubSlide subslide)
    {
        subslide.Layout = null; //need to do this otherwise get duplicate shape names "Text 1"

        //Create a layout that is better suited to the text that is supposed to be here
        subslide.Layout = exTheme.GetDefaultFeedbackLayout(subslide.Theme, FeedbackSlideType.Review, subslide.RootSlide.DefaultFeedbackMaster);

        //Get the placeholder that was supposed to be here if its there
        IPlaceholder currentPlaceHolder = subslide.GetPlaceholder(PlaceholderType.Body);

        //Create and position the TextBox
        ITextBox tb = ShapeFactory.Create<RoundedRectangularCalloutShape>(subslide, null);

        //Hide vertex
        if (tb.Renderer is ICalloutBaseShapeRenderer callOutRenderer)
        {
            // Renderers that are not callout renderers are left unchanged, so the vertex setting
            // only applies when the renderer supports it.
            callOutRenderer.ShowVertex = false;
        }

        //Keep this as the placeholder
        if (currentPlaceHolder != null)
        {
            // Copying these values after binding makes the callout look like the layout's body
            // text, even though it is a different shape type from the placeholder.
            tb.SetPlaceholder(currentPlaceHolder);
            tb.Appearance.DefaultFontName = currentPlaceHolder.Appearance.DefaultFontName;
            tb.Appearance.DefaultForeColor = currentPlaceHolder.Appearance.DefaultForeColor;
            tb.Appearance.ForeColor = currentPlaceHolder.Appearance.ForeColor;
            tb.HorizontalAlign = currentPlaceHolder.HorizontalAlign;
            tb.VerticalAlign = currentPlaceHolder.VerticalAlign;
            tb.TextShadow = currentPlaceHolder.TextShadow;

            //Remove the reference from the placeholder so when layout set, only the placeholder we set is found
            currentPlaceHolder.Owner = null;
        }

        return tb;
    }

    /// <summary>
    /// Creates a review subslide in the slide's subslide collection, named from the Review feedback
    /// type and given Guid.Empty. CreateReviewShape then clears and reassigns the layout set in the
    /// initializer before it adds the callout.
    /// </summary>
    private static ISubSlide CreateReviewSubSlide(ISlide slide)
    {
        string name = GetFeedbackName(FeedbackSlideType.Review);
        var subslide = new FeedbackSubSlide(slide.SubSlides, name, Guid.Empty)
        {
            Layout = exTheme.GetDefaultFeedbackLayout(slide.Theme, FeedbackSlideType.Review, slide.DefaultFeedbackMaster)
        };
        CreateReviewShape(subslide);

        // With StopOtherSubSlides false, showing the review does not stop other subslides that are
        // playing.
        subslide.StopOtherSubSlides = false; // this is a non modal slide

        return subslide;
    }

    #endregion Shape Creation

    #region SubSlide Management

    /// <summary>
    /// Removes the four interaction-level feedback subslides (correct, incorrect, thank you, try
    /// again) and detaches their handlers; a null entry is skipped by RemoveSubSlide.
    /// </summary>
    private void RemoveInteractionSubSlides()
    {
        RemoveSubSlide(CorrectFeedbackSubslide, true);
        RemoveSubSlide(IncorrectFeedbackSubslide, true);
        RemoveSubSlide(ThankYouFeedbackSubslide, true);
        RemoveSubSlide(TryAgainFeedbackSubslide, true);
    }

    /// <summary>
    /// Removes only the per-choice subslides whose choice has ShowFeedback turned off.
    /// </summary>
    public void RemoveUnshownChoiceSubslides()
    {
        RemoveChoiceSubSlides(true);
    }

    /// <summary>
    /// Matches each choice's scoring data to a subslide by FeedbackGuid and removes it. With
    /// unshownOnly true, choices that show feedback keep their subslide. Handlers are not detached
    /// here (removeEvents is false), and a null result from GetSlide is ignored by RemoveSubSlide.
    /// </summary>
    protected virtual void RemoveChoiceSubSlides(bool unshownOnly)
    {
        // Does nothing when the interaction is not on an ISlide or has no choices.
        if (Slide is ISlide slide && Choices != null)
        {
            foreach (IScoringDataProvider dataProvider in Choices)
            {
                IScoringData sd = dataProvider.GetScoringDataInstance();

                bool removeSubslide = true;
                if (unshownOnly)
                {
                    removeSubslide = !sd.ShowFeedback;
                }

                if (removeSubslide)
                {
                    ISubSlide match = slide.SubSlides.GetSlide(sd.FeedbackGuid);
                    RemoveSubSlide(match, false);
                }
            }
        }
    }

    /// <summary>
    /// Detaches a subslide from the owning slide's subslide collection. When asked, it first
    /// unhooks the handlers that AddEvents attached. Nothing happens if Slide is not an ISlide or
    /// subSlide is null.
    /// </summary>
    protected void RemoveSubSlide(ISubSlide subSlide, bool removeEvents)
    {
        if (Slide is ISlide slide && subSlide != null)
        {
            if (removeEvents)
            {
                RemoveEvents(subSlide);
            }
            slide.SubSlides.Remove(subSlide);
        }
    }

    #region SubSlide Events

    /// <summary>
    /// Subscribes the interaction to a feedback subslide: TimeChanged on the body text box, plus
    /// ShapeAdded and ShapeRemoved on the subslide's slide. All of these end in NotifyChange.
    /// Calling this twice for the same subslide without RemoveEvents attaches each handler twice,
    /// so each notification is raised twice.
    /// </summary>
    private void AddEvents(ISubSlide subSlide)
    {
        if (subSlide != null)
        {
            // Only the first body-placeholder text box is watched; a subslide without one still
            // gets the shape events.
            ITextBox tb = GetSubSlideFeedbackTextBox(subSlide);
            if (tb != null)
            {
                tb.TimeChanged += tb_TimeChanged;
            }

            //Don't add these with AddShapeEvents as the Interaction instance will be torn down
            //if the subslide is moved to a different subslide
            //parent and will no longer monitor the subslide shapes
            subSlide.Slide.ShapeRemoved += subSlide_ShapeRemoved;
            subSlide.Slide.ShapeAdded += subSlide_ShapeAdded;
        }
    }

    /// <summary>
    /// Mirror of AddEvents; it must be given the same subslide so the same handlers are detached.
    /// </summary>
    private void RemoveEvents(ISubSlide subSlide)
    {
        if (subSlide != null)
        {
            ITextBox tb = GetSubSlideFeedbackTextBox(subSlide);

            if (tb != null)
            {
                tb.TimeChanged -= tb_TimeChanged;
            }

            subSlide.Slide.ShapeRemoved -= subSlide_ShapeRemoved;
            subSlide.Slide.ShapeAdded -= subSlide_ShapeAdded;
        }
    }

    /// <summary>
    /// Timing edits to the feedback text box count as a change to the interaction.
    /// </summary>
    private void tb_TimeChanged(object sender, EventArgs e)
    {
        NotifyChange();
    }

    private void subSlide_ShapeRemoved(object sender, ShapeEventArgs e)
    {
        OnSubSlideShapeRemoved(sender, e);
    }

    /// <summary>
    /// Overridable hook for shape removal inside a watched subslide. The base version raises
    /// NotifyChange unless creatingSubSlide is set, so shapes removed while a subslide is being
    /// built raise no notification.
    /// </summary>
    protected virtual void OnSubSlideShapeRemoved(object sender, ShapeEventArgs e)
    {
        if (!creatingSubSlide)
        {
            NotifyChange();
        }
    }

    private void subSlide_ShapeAdded(object sender, ShapeEventArgs e)
    {
        OnSubSlideShapeAdded(sender, e);
    }

    /// <summary>
    /// Besides notifying, this attaches a TimeChanged handler to each added sound, so the
    /// interaction is notified again when that sound's timing changes after it has an asset.
    /// </summary>
    protected virtual void OnSubSlideShapeAdded(object sender, ShapeEventArgs e)
    {
        if (!creatingSubSlide)
        {
            NotifyChange();
            foreach (IShape shape in e.Shapes)
            {
                if (shape is ISound s)
                {
                    s.TimeChanged += s_TimeChanged;
                }
            }
        }
    }

    /// <summary>
    /// The handler removes itself on the first timing change where the sound has an Asset. Earlier
    /// changes while Asset is null are ignored, and the handler stays attached.
    /// </summary>
    private void s_TimeChanged(object sender, EventArgs e)
    {
        if (sender is ISound s && s.Asset != null)
        {
            s.TimeChanged -= s_TimeChanged;
            NotifyChange();
        }
    }

    #endregion SubSlide Events

    /// <summary>
    /// Runs only in by-choice feedback mode and refreshes each choice's existing feedback subslide
    /// within one undo group. Correctness comes from the scoring data's Correct flag, which is
    /// replaced by Checked when the choice is an ICheckedButton. Choices with no matching subslide
    /// are skipped.
    /// </summary>
    public virtual void UpdateChoiceSubSlides()
    {
        if (FeedbackType == InteractionFeedbackType.ByChoice)
        {
            using IUndoGroup _ = UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateFeedback);
            foreach (IScoringDataProvider feedbackProvider in Choices)
            {
                ISubSlide subSlide = GetSubSlide(feedbackProvider.GetScoringDataInstance().FeedbackGuid);
                if (subSlide != null)
                {
                    bool correct = feedbackProvider.GetScoringDataInstance().Correct;
                    if (feedbackProvider is ICheckedButton cb)
                    {
                        correct = cb.Checked;
                    }
                    UpdateChoiceSubSlide(subSlide, correct);
                }
            }
        }
    }

    protected void UpdateChoiceSubSlide(ISubSlide subSlide, bool correct)
    {
        using IUndoGroup _ = UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateFeedback);

        FeedbackSlideType feedbackType = FeedbackSlideType.Blank; //Put this here to shut up that use of unassigned variable crap
        // Surveys always use ThankYou feedback, so the correct argument has no effect for them.
        if (IsSurvey)
        {
            feedbackType = FeedbackSlideType.ThankYou;
        }
        else
        {
            feedbackType = correct ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect;
        }

        // The layout is swapped only if the body text box is still bound to its placeholder and
        // the layout is not already the default for the new type. Example: a choice turns
        // incorrect while its subslide still has the default Correct layout and an untouched body
        // box, so it gets the default Incorrect layout. If the body box was detached from its
        // placeholder, nothing here changes.
        if (!LayoutModified(subSlide) && !UsesDefaultLayout(subSlide, feedbackType))
        {
            //Add before changing layout so undo works as expected
            _.Add(subSlide);
            // Uses the same theme and root feedback master that UsesDefaultLayout compares
            // against, so the next call sees this layout as the default.
            subSlide.Layout = exTheme.GetDefaultFeedbackLayout(subSlide.Slide.Theme, feedbackType, subSlide.RootSlide.DefaultFeedbackMaster);

            // Title and body boxes get the new SlideType only if they implement
            // IFeedbackTextBoxShape; each is added to the undo group before it is changed.
            if (GetSubSlideFeedbackTitleBox(subSlide) is IFeedbackTextBoxShape feedbackTitle)
            {
                _.Add(feedbackTitle);
                feedbackTitle.SlideType = feedbackType;
            }

            if (GetSubSlideFeedbackTextBox(subSlide) is IFeedbackTextBoxShape feedbackText)
            {
                _.Add(feedbackText);
                feedbackText.SlideType = feedbackType;
            }
        }

        // Only the subslide's OnEnd trigger or a button's OnClick trigger is considered here, with
        // hide triggers excluded. It is mapped back to a branching type so UpdateBranchingTrigger
        // can rebuild it for the new feedback type. playMedia maps to NextSlide, HideNextSlide or
        // Slide; Emphasize maps to the UseVar variants; adjustVar maps to JumpToPoints.
        // exitProject and unlisted subtypes keep NextSlide with an empty Guid.
        ITriggerBase trigger = GetSubSlideTrigger(subSlide, false);
        if (trigger != null)
        {
            ShapeBranchingType nt = ShapeBranchingType.NextSlide;
            Guid guid = Guid.Empty;
            switch (trigger.Data.Action)
            {
                case Action.playMedia:
                    switch (trigger.Data.ActionSubType)
                    {
                        case ActionSubType.JumpToNext:
                            nt = ShapeBranchingType.NextSlide;
                            break;

                        case ActionSubType.NextSlideHidden:
                            nt = ShapeBranchingType.HideNextSlide;
                            break;

                        case ActionSubType.Specific:
                            nt = ShapeBranchingType.Slide;
                            // Slide targets come from JumpToSlideGuid, while the Emphasize case
                            // below reads JumpToSceneGuid.
                            guid = trigger.Data.JumpToSlideGuid;
                            break;
                    }
                    break;

                case Action.Emphasize:
                    switch (trigger.Data.ActionSubType)
                    {
                        case ActionSubType.JumpToNext:
                            nt = ShapeBranchingType.UseVarForNextSlide;
                            break;

                        case ActionSubType.NextSlideHidden:
                            nt = ShapeBranchingType.UseVarForHideNextSlide;
                            break;

                        case ActionSubType.Specific:
                            nt = ShapeBranchingType.UseVarForSlide;
                            guid = trigger.Data.JumpToSceneGuid;
                            break;
                    }
                    break;

                case Action.adjustVar:
                    nt = ShapeBranchingType.JumpToPoints;
                    break;
            }

            UpdateBranchingTrigger(subSlide, feedbackType, nt, guid);
        }
    }
    /// <summary>
    /// Finds the trigger that decides where a feedback subslide leads. It first looks for a
    /// subslide trigger on OnEnd with one of the four branching actions. Otherwise it searches each
    /// button from GetSubSlideButtons for an OnClick trigger with those actions. Returns null when
    /// nothing matches.
    /// </summary>
    public static ITriggerBase GetSubSlideTrigger(ISubSlide subSlide, bool includeHideTrigger)
    {
        ITriggerBase trigger = null;
        //If theres a trigger off the subslide
        foreach (ITriggerBase t in subSlide.Triggers)
        {
            if (t.Data.OnStringEvent == "OnEnd" && (t.Data.Action == Action.playMedia ||
                t.Data.Action == Action.Emphasize || t.Data.Action == Action.exitProject ||
                t.Data.Action == Action.adjustVar))
            {
                trigger = t;
                break;
            }
        }

        //If a trigger wasn't found at the subslide
        if (trigger == null)
        {
            //Look for a trigger on a button, and return the first one
            //This original implementation was meant to find the "continue" button and get the trigger, but
            //we can't know which button that is so we look for any button that has a trigger
            foreach (IShape shape in GetSubSlideButtons(subSlide))
            {
                foreach (ITriggerBase t in shape.Triggers)
                {
                    if (t.Data.OnStringEvent == "OnClick" && (t.Data.Action == Action.playMedia ||
                        t.Data.Action == Action.Emphasize || t.Data.Action == Action.exitProject ||
                        t.Data.Action == Action.adjustVar))
                    {
                        trigger = t;
                        break;
                    }
                }

                // When includeHideTrigger is true, any changeShapeState trigger on the button is
                // accepted without checking its event name, but only while no trigger has been
                // found yet.
                if (includeHideTrigger && trigger == null)
                {
                    //See if theres a hide trigger that points to the fb subslide.
                    //do this last so its the lowest priority
                    foreach (ITriggerBase t in shape.Triggers)
                    {
                        if (t.Data.Action == Action.changeShapeState)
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
    /// Reports whether the subslide's trigger, hide triggers included, leads anywhere other than
    /// plain continuation. playMedia with NextSlideHidden gives true. playMedia with Specific gives
    /// true only with a non-empty JumpToSlideGuid. playMedia with JumpToNext gives true only for
    /// Review. Emphasize follows the same rules using JumpToSceneGuid but has no Review case.
    /// exitProject and adjustVar give true; changeShapeState or no trigger gives false.
    /// </summary>
    public static bool HasBranching(ISubSlide ss, FeedbackSlideType slideType)
    {
        bool hasBranching = false;

        ITriggerBase trigger = GetSubSlideTrigger(ss, true);

        if (trigger != null)
        {
            if (trigger.Data.Action == Action.playMedia)
            {
                if (trigger.Data.ActionSubType == ActionSubType.NextSlideHidden)
                {
                    hasBranching = true;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    if ((trigger.Data.JumpToSlideGuid != Guid.Empty))
                    {
                        hasBranching = true;
                    }
                }

                if (slideType == FeedbackSlideType.Review)
                {
                    if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                        hasBranching = true;
                }
            }
            else if (trigger.Data.Action == Action.Emphasize)
            {
                if (trigger.Data.ActionSubType == ActionSubType.NextSlideHidden)
                {
                    hasBranching = true;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    if ((trigger.Data.JumpToSceneGuid != Guid.Empty))
                    {
                        hasBranching = true;
                    }
                }
            }
            else if (trigger.Data.Action == Action.exitProject)
            {
                hasBranching = true;
            }
            else if (trigger.Data.Action == Action.adjustVar)
            {
                hasBranching = true;
            }
        }
        return hasBranching;
    }

    /// <summary>
    /// Writes the branching described by the subslide's trigger into sd and returns at the first
    /// match; with no trigger or an unmatched subtype, sd is left untouched. playMedia Specific
    /// with an empty JumpToSlideGuid becomes Finish, except on Review, which keeps Slide with that
    /// empty Guid. A changeShapeState trigger becomes Slide with Guid.Empty, and exitProject and
    /// adjustVar both become JumpToPoints.
    /// </summary>
    public static void PopulateShapeBranchingData(ISubSlide subSlide, ref IBranchingData sd, FeedbackSlideType feedbackSlideType)
    {
        ITriggerBase trigger = GetSubSlideTrigger(subSlide, true);

        if (trigger != null)
        {
            if (trigger.Data.Action == Action.playMedia)
            {
                if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                {
                    sd.BranchingType = ShapeBranchingType.NextSlide;
                    return;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.NextSlideHidden)
                {
                    sd.BranchingType = ShapeBranchingType.HideNextSlide;
                    return;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    if (feedbackSlideType == FeedbackSlideType.Review)
                    {
                        sd.BranchingType = ShapeBranchingType.Slide;
                        sd.BranchGuid = trigger.Data.JumpToSlideGuid;
                        return;
                    }
                    else
                    {
                        if ((trigger.Data.JumpToSlideGuid == Guid.Empty))
                        {
                            sd.BranchingType = ShapeBranchingType.Finish;
                            return;
                        }
                        else
                        {
                            sd.BranchingType = ShapeBranchingType.Slide;
                            sd.BranchGuid = trigger.Data.JumpToSlideGuid;
                            return;
                        }
                    }
                }
            }
            else if (trigger.Data.Action == Action.Emphasize)
            {
                if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                {
                    sd.BranchingType = ShapeBranchingType.UseVarForNextSlide;
                    return;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.NextSlideHidden)
                {
                    sd.BranchingType = ShapeBranchingType.UseVarForHideNextSlide;
                    return;
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    sd.BranchingType = ShapeBranchingType.UseVarForSlide;
                    sd.BranchGuid = trigger.Data.JumpToSceneGuid;
                    return;
                }
            }
            else if (trigger.Data.Action == Action.changeShapeState)
            {
                sd.BranchingType = ShapeBranchingType.Slide;
                sd.BranchGuid = Guid.Empty;
                return;
            }
            else if (trigger.Data.Action == Action.exitProject)
            {
                sd.BranchingType = ShapeBranchingType.JumpToPoints;
                return;
            }
            else if (trigger.Data.Action == Action.adjustVar)
            {
                sd.BranchingType = ShapeBranchingType.JumpToPoints;
                return;
            }
        }
    }
    /// <summary>
    /// Returns the first shape whose PlaceholderType is Body and that is an ITextBox, or null for a
    /// null subslide or when none exists. Body-typed shapes that are not text boxes are skipped
    /// rather than ending the search.
    /// </summary>
    public static ITextBox GetSubSlideFeedbackTextBox(ISubSlide subSlide)
    {
        ITextBox feedbackTextBox = null;
        if (subSlide != null)
        {
            foreach (IShape shape in subSlide.Shapes)
            {
                if (shape.PlaceholderType == PlaceholderType.Body)
                {
                    feedbackTextBox = shape as ITextBox;
                    if (feedbackTextBox != null)
                    {
                        break;
                    }
                }
            }
        }
        return feedbackTextBox;
    }
    /// <summary>
    /// Same search as GetSubSlideFeedbackTextBox, but for the Title placeholder type.
    /// </summary>
    public static ITextBox GetSubSlideFeedbackTitleBox(ISubSlide subSlide)
    {
        ITextBox feedbackTextBox = null;
        if (subSlide != null)
        {
            foreach (IShape shape in subSlide.Shapes)
            {
                if (shape.PlaceholderType == PlaceholderType.Title)
                {
                    feedbackTextBox = shape as ITextBox;
                    if (feedbackTextBox != null)
                    {
                        break;
                    }
                }
            }
        }
        return feedbackTextBox;
    }

    /// <summary>
    /// A review subslide keeps its body shape only while the text has visible content. When
    /// GetPlainText returns an empty string, the body box is removed and deleted. When there is
    /// text but no body shape, CreateReviewShape adds one. This loop stops at the first Body-typed
    /// shape even if it is not a text box, in which case tb stays null.
    /// </summary>
    private static void FixUpReviewSubslide(ISubSlide ss, string text, IHyperlinkList hyperlinks, List<ITriggerBase> triggers)
    {
        string plain = TextBoxBase.GetPlainText(text);

        ITextBox tb = null;
        foreach (IShape shape in ss.Shapes)
        {
            if (shape.PlaceholderType == PlaceholderType.Body)
            {
                tb = shape as ITextBox;
                break;
            }
        }

        if (plain.Length == 0)
        {
            if (tb != null)
            {
                ss.Shapes.Remove(tb);
                tb.Delete();
            }
        }
        else
        {
            if (tb == null)
            {
                CreateReviewShape(ss);
            }
        }
    }

    /// <summary>
    /// Keeps a review subslide's feedback shape in step with plain text. With no text, the
    /// non-placeholder body shape is removed, deleted and replaced by an instance of the layout's
    /// body placeholder. With text, ReplacePlaceHolder is applied to the subslide's body
    /// placeholder. Empty text with no such shape changes nothing.
    /// </summary>
    public static void UpdateReviewSubSlide(ISubSlide ss, string plain)
    {
        IShape GetReviewFeedbackShape(ISubSlide subSlide)
        {
            // Placeholders themselves are excluded, so only a real shape in the body position
            // counts as review feedback.
            return subSlide.Shapes.FirstOrDefault(sh => sh is not IPlaceholder && sh.PlaceholderType == PlaceholderType.Body);
        }

        void RemoveReviewFeedbackShape(ISubSlide subSlide, IShape feedbackShape)
        {
            subSlide.Shapes.Remove(feedbackShape);
            feedbackShape.Delete();
            CreateReviewPlaceholders(subSlide);
        }

        IShape feedbackShape = GetReviewFeedbackShape(ss);

        if (string.IsNullOrEmpty(plain) && feedbackShape != null)
        {
            RemoveReviewFeedbackShape(ss, feedbackShape);
        }
        else
        {
            if (!string.IsNullOrEmpty(plain))
            {
                ReplacePlaceHolder(FeedbackSlideType.Review, ss.GetPlaceholder(PlaceholderType.Body), ss, false);
            }
        }
    }

    /// <summary>
    /// Recreates the layout's body placeholder on the subslide when the layout has one and the
    /// subslide has none of that type. The shape is created from the placeholder, bound to it,
    /// given its subtype and laid out at its location. The existence check stops a second body
    /// shape from being added.
    /// </summary>
    private static void CreateReviewPlaceholders(ISubSlide subslide)
    {
        void InstantiatePlaceholder(IPlaceholder placeHolder)
        {
            if (placeHolder == null || subslide.GetPlaceholder(placeHolder.PlaceholderType) != null)
            {
                return;
            }

            IShape nt = placeHolder.CreateShape(subslide);
            nt.SetPlaceholder(placeHolder);
            nt.PlaceHolderSubType = placeHolder.PlaceHolderSubType;
            nt.PerformLayout(placeHolder.Location);
        }

        InstantiatePlaceholder(subslide.Layout.GetPlaceholder(PlaceholderType.Body));
    }

    /// <summary>
    /// Reconciles a non-review feedback subslide with its text and branching; Review goes to
    /// FixUpReviewSubslide and returns without touching branching. Empty plain text turns a
    /// subslide that still has an unedited default layout into a blank one. Non-empty text gives a
    /// subslide without a body box its text boxes, buttons and minimum duration. In both paths the
    /// branching trigger is then rewritten from bt and branchGuid.
    /// </summary>
    public static void FixUpSubslide(ISubSlide ss, string text, FeedbackSlideType fst, ShapeBranchingType bt, Guid branchGuid, IHyperlinkList hyperlinks, List<ITriggerBase> triggers, IInteractionBaseShape interaction)
    {
        if (ss != null)
        {
            if (fst == FeedbackSlideType.Review)
            {
                FixUpReviewSubslide(ss, text, hyperlinks, triggers);
                return;
            }

            string plain = TextBoxBase.GetPlainText(text);
            ITextBox fbText = GetSubSlideFeedbackTextBox(ss);
            ITextBox fbTitle = GetSubSlideFeedbackTitleBox(ss);

            if (plain == string.Empty)
            {
                #region convert from feedback to blank
                // ShouldChangeFeedback passes only when the layout is the default for fst and the
                // body box is still bound to its placeholder, so customised feedback subslides
                // keep their content even when the text is empty.
                if (ShouldChangeFeedback(ss, fst))
                {
                    if (fbText != null)
                    {
                        // The body, the title and every dialog button are taken off the subslide
                        // before the layout is cleared.
                        ss.Shapes.Remove(fbText);
                        fbText = null;
                    }

                    if (fbTitle != null)
                    {
                        ss.Shapes.Remove(fbTitle);
                        fbTitle = null;
                    }

                    IList<IShape> dlgButtons = GetSubSlideButtons(ss);
                    foreach (IShape button in dlgButtons)
                    {
                        ss.Shapes.Remove(button);
                    }

                    //set layout to null to get to the default blank layout
                    ss.Layout = null;

                    // A blank subslide gets a Duration of 250 when it has no sound; otherwise its
                    // Duration is set to the sound's EndTime, so the subslide ends when the audio
                    // does.
                    ISound snd = GetSubSlideSound(ss);
                    if (snd == null)
                    {
                        ss.Duration = 250;
                    }
                    else
                    {
                        if (ss.Duration != snd.EndTime)
                        {
                            ss.Duration = snd.EndTime;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region convert blank to feedback
                // Only a subslide with no title or body box that still has the default Blank
                // layout is switched to the default layout for fst, and the layout is cleared
                // first.
                if (fbText == null && fbTitle == null && ss.Layout == exTheme.GetDefaultFeedbackLayout(interaction.Slide.Theme, FeedbackSlideType.Blank, ss.RootSlide.DefaultFeedbackMaster))
                {
                    //Create a layout that is better suited to the text that is supposed to be here
                    ss.Layout = null;
                    ss.Layout = exTheme.GetDefaultFeedbackLayout(interaction.Slide.Theme, fst, ss.RootSlide.DefaultFeedbackMaster);
                }
                if (fbText == null)
                {
                    // Example: a Duration of 250 left by an earlier blank conversion becomes 5000,
                    // while 8000 is kept.
                    if (ss.Duration < 5000)
                    {
                        ss.Duration = 5000;
                    }

                    // The exit trigger is removed only when it sits directly in the subslide's
                    // trigger list; a button trigger is left in place. A second lookup then finds
                    // whichever trigger now qualifies and gives it the old trigger's Action and
                    // ActionSubType. If the first lookup found nothing, nothing has changed, so
                    // the second finds nothing either and oldTrigger is not read.
                    ITriggerBase oldTrigger = GetSubSlideTrigger(ss, false);
                    if (oldTrigger != null && ss.Triggers.Contains(oldTrigger))
                    {
                        ss.Triggers.Remove(oldTrigger);
                    }

                    ITriggerBase newTrigger = GetSubSlideTrigger(ss, false);
                    if (newTrigger != null)
                    {
                        newTrigger.Data.Action = oldTrigger.Data.Action;
                        newTrigger.Data.ActionSubType = oldTrigger.Data.ActionSubType;
                    }

                    FeedBackButtons feedbackButtons;
                    // Buttons are created only for feedback types that GetFeedbackButton maps to a
                    // FeedBackButtons value, and only when the subslide has no buttons yet.
                    // CreateButton receives the results subslide's Guid, or Guid.Empty when the
                    // interaction has none.
                    if (GetFeedbackButton(fst) is FeedBackButtons fbButton)
                    {
                        feedbackButtons = fbButton;

                        Guid resultsSubSlideGuid = Guid.Empty;

                        if (interaction.ResultsFeedbackSubSlide != null)
                        {
                            resultsSubSlideGuid = interaction.ResultsFeedbackSubSlide.Guid;
                        }

                        if (GetSubSlideButtons(ss).Count == 0)
                        {
                            CreateButton(ss, feedbackButtons, resultsSubSlideGuid, fst);
                        }
                    }
                    // The body placeholder is turned into feedback text and then the body box is
                    // looked up again; the title placeholder is replaced only when no title
                    // existed before.
                    ReplacePlaceHolder(fst, ss.GetPlaceholder(PlaceholderType.Body), ss, false);
                    fbText = GetSubSlideFeedbackTextBox(ss);

                    if (fbTitle == null)
                    {
                        ReplacePlaceHolder(fst, ss.GetPlaceholder(PlaceholderType.Title), ss, true);
                    }
                }
                #endregion
            }

            UpdateBranchingTrigger(ss, fst, bt, branchGuid);
        }
    }

    /// <summary>
    /// convert feedback to blank if the layout is not deemed blank but should be?
    /// </summary>
    public static bool ShouldChangeFeedback(ISubSlide ss, FeedbackSlideType feedbackType)
    {
        // A missing subslide counts as one that should be changed.
        if (ss == null)
        {
            return true;
        }
        return UsesDefaultLayout(ss, feedbackType) && !LayoutModified(ss);
    }

    /// <summary>
    /// Treats a subslide as modified when it has no body text box or when that box is no longer
    /// bound to a placeholder. A null subslide is reported as unmodified.
    /// </summary>
    private static bool LayoutModified(ISubSlide ss)
    {
        if (ss == null)
        {
            return false;
        }

        ITextBox fbText = GetSubSlideFeedbackTextBox(ss);

        if (fbText == null)
        {
            return true;
        }
        if (fbText.Placeholder == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the subslide's layout equals, by ==, the theme's default feedback layout for the
    /// type and the root slide's feedback master; false for a null subslide.
    /// </summary>
    private static bool UsesDefaultLayout(ISubSlide ss, FeedbackSlideType feedbackType)
    {
        if (ss == null)
        {
            return false;
        }
        return exTheme.GetDefaultFeedbackLayout(ss.Slide.Theme, feedbackType, ss.RootSlide.DefaultFeedbackMaster) == ss.Layout;
    }



    #endregion SubSlide Management



    #endregion Feedback Subslides
}
