/*
 * Manages the feedback sub-slides that belong to an interaction on its parent slide. Each
 * Show…Feedback flag setter records undo, stores the flag, then either creates any missing
 * sub-slides through CreateInteractionSubSlides or removes the linked one. Sub-slides are linked
 * by guids kept in Model.Properties and resolved by scanning the parent slide's SubSlides; the
 * …ForPublish properties fall back to a lookup by name. ChangeSubSlide is the single path that
 * relinks a guid, detaching the old sub-slide inside one undo group. CreateButton and the trigger
 * helpers add a hidden feedback button to a sub-slide and make sure its end and click triggers
 * hide the sub-slide before any jump to the next slide runs.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia;
using ElbeLia.DataModel;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Simple;
using ElbeLia.Shapes.Simple.Buttons;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DataModelInteractionBaseShapeModel = Zaldaren.DataModel.Storyline.Shapes.Interactions.InteractionBaseShapeModel;
using Resources = ElbeLia.Properties.CaptureResources.Resources;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>,
        IInteractionBaseShape,
        IInteraction,
        IReviewRetryModeVars,
        IQuizzableItem,
        INotifyCheckedChanged,
        INotifySlidePasted
        where TModel : DataModelInteractionBaseShapeModel, new()
    {
        #region Properties

        public bool ShowInteractionCorrectFeedback
        {
            // Reads as false unless the stored flag is exactly true.
            get => Model.Properties.ShowCorrectFeedback == true;
            set
            {
                // The second clause lets a repeated "true" through when the linked sub-slide
                // cannot be resolved, so setting the flag again recreates a missing sub-slide.
                if (Model.Properties.ShowCorrectFeedback != value || (value == true && CorrectFeedbackSubslide == null))
                {
                    // Undo is registered before the model changes so that the previous flag value
                    // is what gets captured.
                    this.RegisterUndo(Resources.ShowFeedback, "ShowInteractionCorrectFeedback");
                    Model.Properties.ShowCorrectFeedback = value;
                    if (Model.Properties.ShowCorrectFeedback == true)
                    {
                        // Creation goes through CreateInteractionSubSlides, which only adds
                        // sub-slides that are missing; the return skips the removal below.
                        CreateInteractionSubSlides();
                        return;
                    }
                    RemoveSubSlide(CorrectFeedbackSubslide);
                }
            }
        }

        public bool ShowInteractionIncorrectFeedback
        {
            get => Model.Properties.ShowIncorrectFeedback == true;
            set
            {
                // Same pattern as the correct-feedback flag: a change, or a true value with no
                // resolvable sub-slide, passes the guard.
                if (Model.Properties.ShowIncorrectFeedback != value || (value == true && IncorrectFeedbackSubslide == null))
                {
                    this.RegisterUndo(Resources.ShowFeedback, "ShowInteractionIncorrectFeedback");
                    Model.Properties.ShowIncorrectFeedback = value;
                    if (Model.Properties.ShowIncorrectFeedback == true)
                    {
                        CreateInteractionSubSlides();
                        return;
                    }
                    RemoveSubSlide(IncorrectFeedbackSubslide);
                }
            }
        }

        public bool ShowInteractionThankYouFeedback
        {
            // This flag lives in a field of this class rather than in Model.Properties, so this
            // setter marks the shape dirty and notifies itself.
            get => this.showinteractionthankyoufeedback;
            set
            {
                // Passes on a real change, or on true while the thank-you sub-slide is missing, so
                // the sub-slide can be rebuilt.
                if (this.showinteractionthankyoufeedback != value || (value == true && ThankYouFeedbackSubslide == null))
                {
                    this.RegisterUndo(Resources.ShowFeedback, "ShowInteractionThankYouFeedback");
                    this.showinteractionthankyoufeedback = value;
                    if (this.showinteractionthankyoufeedback == true)
                    {
                        CreateInteractionSubSlides();
                    }
                    else
                    {
                        RemoveSubSlide(ThankYouFeedbackSubslide, true);
                    }
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        public bool ShowInteractionTryAgainFeedback
        {
            get => Model.Properties.ShowTryAgainFeedback == true;
            set
            {
                // The try-again sub-slide is only created when ShouldHaveTryAgainSubSlide also
                // agrees, so turning this flag on does not by itself guarantee one exists.
                if (Model.Properties.ShowTryAgainFeedback != value || (value == true && TryAgainFeedbackSubslide == null))
                {
                    this.RegisterUndo(Resources.ShowFeedback, "ShowInteractionTryAgainFeedback");
                    Model.Properties.ShowTryAgainFeedback = value;
                    if (Model.Properties.ShowTryAgainFeedback == true)
                    {
                        CreateInteractionSubSlides();
                        return;
                    }
                    RemoveSubSlide(TryAgainFeedbackSubslide);
                }
            }
        }

        public bool ShowInteractionReviewFeedback
        {
            // Like the thank-you flag, the review flag is held in a field and not in
            // Model.Properties.
            get => this.showInteractionReviewFeedback;
            set
            {
                if (this.showInteractionReviewFeedback != value || (value == true && ReviewFeedbackSubslide == null))
                {
                    this.RegisterUndo(Resources.ShowFeedback, "ShowInteractionReviewFeedback");
                    this.showInteractionReviewFeedback = value;
                    if (this.showInteractionReviewFeedback == true)
                    {
                        CreateInteractionSubSlides();
                    }
                    else
                    {
                        ISubSlide reviewFeedbackSubslide = ReviewFeedbackSubslide;
                        // A review sub-slide holding two or more shapes is kept when the flag is
                        // turned off; only the flag changes. With zero or one shape it is removed.
                        if (reviewFeedbackSubslide != null && reviewFeedbackSubslide.Shapes.Count < 2)
                        {
                            RemoveSubSlide(reviewFeedbackSubslide, true);
                        }
                    }
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        public ISubSlide ResultsFeedbackSubSlide
        {
            // Resolves through the guid stored in the model; an empty or unmatched guid yields
            // null.
            get => GetSubSlide(Model.Properties.ResultsFeedbackGuid.Value);

            // Uses its own history text, while the other feedback setters use the default
            // ChangeFeedback text.
            set => ChangeSubSlide(value, Model.Properties.ResultsFeedbackGuid, Resources.ResultsFeedback);

        }
        public ISubSlide CorrectFeedbackSubslide
        {
            // Null when the guid is empty, when the parent is not an ISlide, or when no sub-slide
            // carries that guid.
            get => GetSubSlide(Model.Properties.CorrectFeedbackGuid.Value);
            set => ChangeSubSlide(value, Model.Properties.CorrectFeedbackGuid);
        }

        public ISubSlide CustomCorrectFeedbackSubslide
        {
            get => GetSubSlide(Correctame);
        }

        public ISubSlide CorrectFeedbackSubslideForPublish
        {
            // Prefers the guid link and falls back to a sub-slide found by name, so publishing
            // still finds a matching sub-slide when the guid link is empty.
            get => CorrectFeedbackSubslide ?? CustomCorrectFeedbackSubslide;
        }

        public ISubSlide IncorrectFeedbackSubslide
        {
            get => GetSubSlide(Model.Properties.IncorrectFeedbackGuid.Value);
            set => ChangeSubSlide(value, Model.Properties.IncorrectFeedbackGuid);
        }

        public ISubSlide CustomIncorrectFeedbackSubslide
        {
            get => GetSubSlide(Incorrectname);
        }

        public ISubSlide IncorrectFeedbackSubslideForPublish
        {
            get => IncorrectFeedbackSubslide ?? CustomIncorrectFeedbackSubslide;
        }

        public ISubSlide ThankYouFeedbackSubslide
        {
            get => GetSubSlide(Model.Properties.ThankYouFeedbackGuid.Value);
            set => ChangeSubSlide(value, Model.Properties.ThankYouFeedbackGuid);
        }

        public ISubSlide CustomThankYouFeedbackSubslide
        {
            get => GetSubSlide(Thankyouname);
        }

        public ISubSlide ThankYouFeedbackSubslideForPublish
        {
            get => ThankYouFeedbackSubslide ?? CustomThankYouFeedbackSubslide;
        }

        public ISubSlide TryAgainFeedbackSubslide
        {
            get => GetSubSlide(Model.Properties.TryAgainFeedbackGuid.Value);
            set => ChangeSubSlide(value, Model.Properties.TryAgainFeedbackGuid);
        }

        public ISubSlide CustomTryAgainFeedbackSubslide
        {
            get => GetSubSlide(TryAgainName);
        }

        public ISubSlide TryAgainFeedbackSubslideForPublish
        {
            get => TryAgainFeedbackSubslide ?? CustomTryAgainFeedbackSubslide;
        }

        public ISubSlide ReviewFeedbackSubslide
        {
            get => GetSubSlide(Model.Properties.ReviewFeedbackGuid.Value);
            set => ChangeSubSlide(value, Model.Properties.ReviewFeedbackGuid);
        }

        public ISubSlide CustomReviewFeedbackSubslide
        {
            get => GetSubSlide(ReviewName);
        }

        public ISubSlide ReviewFeedbackSubslideForPublish
        {
            get => ReviewFeedbackSubslide ?? CustomReviewFeedbackSubslide;
        }

        #endregion


        #region Update code
        /// <summary>
        /// Unwraps the stored guid and delegates to the Guid overload.
        /// </summary>
        public ISubSlide GetSubSlide(GuidValue guid)
        {
            return GetSubSlide(guid.Value);
        }

        public ISubSlide GetSubSlide(Guid guid)
        {
            // An empty guid means "no sub-slide linked" and returns null without searching.
            if (guid != Guid.Empty)
            {
                // Sub-slides are searched only on the parent slide, so a shape whose Slide is not
                // an ISlide never finds any.
                ISlide slide = Slide as ISlide;
                if (slide != null)
                {
                    foreach (ISubSlide subSlide in slide.SubSlides)
                    {
                        // Linear scan; the first sub-slide with an equal guid is returned.
                        if (subSlide.Guid.Equals(guid))
                        {
                            return subSlide;
                        }
                    }
                }
            }
            return null;
        }

        public ISubSlide GetSubSlide(string subSlideName)
        {

            // A null name returns null; the search itself is ordinal and ignores case, so
            // "Correct" and "CORRECT" match the same sub-slide and the first one in order wins.
            if (subSlideName != null)
            {
                ISlide slide = Slide as ISlide;
                if (slide != null)
                {
                    foreach (ISubSlide subSlide in slide.SubSlides)
                    {
                        if (subSlide.Name.Equals(subSlideName, StringComparison.OrdinalIgnoreCase))
                        {
                            return subSlide;
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Records the change under the generic ChangeFeedback history text.
        /// </summary>
        private void ChangeSubSlide(ISubSlide newSubSlide, GuidValue oldGuid)
        {
            ChangeSubSlide(newSubSlide, oldGuid, Resources.ChangeFeedback);
        }

        private void ChangeSubSlide(ISubSlide newSubSlide, GuidValue oldGuid, string historyText)
        {
            // A null sub-slide maps to Guid.Empty, so assigning null unlinks the feedback and
            // detaches the old sub-slide.
            Guid newGuid = Guid.Empty;
            if (newSubSlide != null)
            {
                newGuid = newSubSlide.Guid;
            }
            // Assigning the sub-slide that is already linked does nothing and records no undo.
            if (newGuid != oldGuid.Value)
            {
                // All edits below share one undo group, so undoing restores both the removed
                // sub-slide and the old guid together.
                using (var undoGroup = UndoManager.BeginUndoGrouping(historyText, null))
                {
                    // The old sub-slide is looked up before the guid is overwritten, since
                    // afterwards it could no longer be found by guid.
                    ISubSlide sub = GetSubSlide(oldGuid.Value);
                    ISlide slide = Slide as ISlide;
                    // If the parent is not an ISlide, the guid is left unchanged.
                    if (slide != null)
                    {
                        if (sub != null)
                        {
                            // The collection is added to the undo group before Remove so that its
                            // prior contents can be restored.
                            undoGroup.Add(slide.SubSlides);
                            slide.SubSlides.Remove(sub);
                        }

                        // This shape is added to the undo group before the guid changes. The new
                        // sub-slide is not added to SubSlides here; GetSubSlide will only find it
                        // if it is already in that collection.
                        undoGroup.Add(this);
                        // Example: linked guid A, new sub-slide B: the sub-slide with guid A is
                        // removed from the slide, then the stored value becomes B.
                        oldGuid.Value = newGuid;

                        MakeDirty();
                        NotifyChange();
                    }

                }
            }
        }

        /// <summary>
        /// Tells whether a sub-slide is one of this interaction's feedback sub-slides; a null
        /// argument is never one.
        /// </summary>
        public virtual bool IsFeedbackSubSlide(ISubSlide subSlide)
        {
            if (subSlide == null)
            {
                return false;
            }

            // Compares references against the publish-resolved sub-slides, so a sub-slide found
            // only by its name still counts.
            if (subSlide == CorrectFeedbackSubslideForPublish ||
                subSlide == IncorrectFeedbackSubslideForPublish ||
                subSlide == ThankYouFeedbackSubslideForPublish ||
                subSlide == ReviewFeedbackSubslideForPublish ||
                subSlide == TryAgainFeedbackSubslideForPublish ||
                subSlide == GetSingleWrongChoiceSubslide())
            {
                return true;
            }

            // With per-choice feedback, each choice that has scoring data can link its own
            // sub-slide through its FeedbackGuid.
            if(FeedbackType == InteractionFeedbackType.Choices)
            {
                // Iterates a snapshot list of the choices rather than the live sequence.
                var scoringProviders = Choices.ToList();
                foreach (var item in scoringProviders)
                {
                    if(item.HasScoringData && GetSubSlide(item.GetScoringDataInstance().FeedbackGuid) == subSlide)
                    {
                        return true;
                    }
                }
            }                              

            return false;
        }


        /// <summary>
        /// Adds a hidden feedback button to the given slide, copied from its "Button" placeholder,
        /// and wires navigation and close triggers.
        /// </summary>
        public static void CreateButton(ISlideBase slide, FeedBackButtons feedbackButton, Guid resultsfeedbackguid, FeedbackSlideType feedbacktype)
        {
            // The placeholder is looked up only when the slide has a layout; without one no button
            // is created, but the triggers below are still fixed.
            var placeholder = slide.Layout != null ? slide.GetPlaceholder(PlaceholderType.Button, "Button") : null;
            if (placeholder != null)
            {
                // The feature switch selects which of the two FeedBackButtonShape types is
                // created; both receive the same setup.
                if (Features.ModelChangeButtons.IsAvailable())
                {
                    ShapeFactory.Create<ElbeLia.DataModel.Shapes.Simple.Buttons.FeedBackButtonShape>(slide, shape =>
                    {
                        shape.FromTemplate(placeholder);
                        // The button's navigation action is derived from the requested button
                        // kind, and its data records the results-feedback guid.
                        shape.Actions.AddNavigationAction(feedbackButton.ToNavigationActionSubType());
                        shape.Data.ResultsFeedback = resultsfeedbackguid;
                        shape.Name = feedbackButton.ToString();
                        // Created hidden; the button's Name is taken from the enum value's name.
                        shape.Visible = false;
                    });
                }
                else
                {
                    ShapeFactory.Create<ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape>(slide, shape =>
                    {
                        shape.FromTemplate(placeholder);
                        shape.Actions.AddNavigationAction(feedbackButton.ToNavigationActionSubType());
                        shape.Data.ResultsFeedback = resultsfeedbackguid;
                        shape.Name = feedbackButton.ToString();
                        shape.Visible = false;
                    });
                }
            }
            // Runs whether or not a button was created, so the slide's own triggers are always
            // checked.
            EnsureCloseSubslideTrigger(slide);
            if (placeholder != null)
            {
                // The Owner of the looked-up placeholder is cleared once the button has been built
                // from it.
                placeholder.Owner = null;
            }
        }

        /// <summary>
        /// Makes sure the sub-slide hides itself on end and on button click before a jump to the
        /// next slide or next question runs.
        /// </summary>
        private static void EnsureCloseSubslideTrigger(ISlideBase slide)
        {
            ITriggerBase parentCloseTrigger = null, parentGoToPrevTrigger = null;

            foreach (var trigger in slide.Triggers)
            {
                // Only "OnEnd" triggers are considered here, and the loop stops at the first one
                // that is either a jump or a HideSubSlide, so at most one of the two variables is
                // set.
                if (trigger.Data.OnStringEvent == "OnEnd")
                {
                    if (trigger.Data.Action == Action.GoToNextSlide || trigger.Data.Action == Action.GoToNextSlideSource || trigger.Data.Action == Action.GoToNextQuestionAndSubmitResult)
                    {
                        parentGoToPrevTrigger = trigger;
                        break;
                    }
                    else if (trigger.Data.Action == Action.HideSubSlide)
                    {
                        parentCloseTrigger = trigger;
                        break;
                    }
                }
            }
            // Any hide trigger created here is not stored in parentCloseTrigger, so the button
            // loop below cannot remove it.
            FixCloseTriggers(slide.Triggers, parentCloseTrigger, parentGoToPrevTrigger, slide, "OnEnd");


            ITriggerBase buttonCloseTrigger = null, buttonGoToPrevTrigger = null;
            foreach (var button in GetSubSlideButtons(slide as ISubSlide))
            {
                // Reset per button so that one button's triggers never influence the next.
                buttonCloseTrigger = null;
                buttonGoToPrevTrigger = null;
                foreach (var trigger in button.Triggers)
                {
                    // Jump triggers are matched on any event, while a hide trigger counts only
                    // when it fires on "OnClick"; later matches overwrite earlier ones.
                    if (trigger.Data.Action == Action.GoToNextSlide || trigger.Data.Action == Action.GoToNextSlideSource || trigger.Data.Action == Action.GoToNextQuestionAndSubmitResult)
                    {
                        buttonGoToPrevTrigger = trigger;
                    }
                    else if (trigger.Data.OnStringEvent == "OnClick" && trigger.Data.Action == Action.HideSubSlide)
                    {
                        buttonCloseTrigger = trigger;
                    }
                }

                // When a button closes the sub-slide on click, the slide's own end-hide trigger is
                // removed, and clearing the variable keeps it from being removed twice.
                if (buttonCloseTrigger != null && parentCloseTrigger != null)
                {
                    ((System.Collections.IList)parentCloseTrigger.Owner).Remove(parentCloseTrigger);
                    parentCloseTrigger = null;
                }

                FixCloseTriggers(button.Triggers, buttonCloseTrigger, buttonGoToPrevTrigger, slide, "OnClick");
            }
        }

        /// <summary>
        /// Orders a hide trigger relative to a jump trigger in the same collection; with no jump
        /// trigger nothing changes.
        /// </summary>
        static void FixCloseTriggers(ITriggerCollection triggers, ITriggerBase hideTrigger,
            ITriggerBase jumpTrigger, ISlideBase slideToHide, string triggerEvent)
        {
            if (jumpTrigger != null)
            {
                if (hideTrigger != null)
                {
                    // Example: jump at index 0 and hide at index 2: the jump's Index becomes 2. A
                    // hide already at or before the jump is left alone.
                    if (hideTrigger.Index > jumpTrigger.Index)
                    {
                        jumpTrigger.Index = hideTrigger.Index;
                    }

                }
                else
                {
                    // Builds a quiz trigger that hides slideToHide on the same event as the jump.
                    hideTrigger = TriggerBaseCreator.Create(string.Empty,
                        TriggerType.Quiz,
                        d =>
                        {
                            d.OnStringEvent = triggerEvent;
                            d.Action = Action.HideSubSlide;
                            d.ActionSubType = ActionSubType.None;
                            d.HideSubSlideGuid = slideToHide.Guid;
                        });

                    // Inserted at the jump's current index, placing it in the jump's position in
                    // the collection.
                    triggers.Insert(jumpTrigger.Index, hideTrigger);
                }
            }
        }


        #region Feedback Code

        /// <summary>
        /// Creates only the feedback sub-slides that are missing and enabled; existing ones are
        /// left untouched. Surveys get only a thank-you sub-slide, graded interactions get correct,
        /// incorrect and try-again ones.
        /// </summary>
        public void CreateInteractionSubSlides()
        {
            if (IsSurvey)
            {
                // Single-feedback only: per-choice feedback sub-slides are built by
                // CreateChoiceSubSlides instead.
                if (ThankYouFeedbackSubslide == null && ShowInteractionThankYouFeedback && FeedbackType == InteractionFeedbackType.Single)
                {
                    // Assigning through the property links the new sub-slide's guid via
                    // ChangeSubSlide.
                    ThankYouFeedbackSubslide = CreateSubSlide(FeedbackSlideType.ThankYou, true);
                }
            }
            else
            {
                if (CorrectFeedbackSubslide == null && ShowInteractionCorrectFeedback && FeedbackType == InteractionFeedbackType.Single)
                {
                    CorrectFeedbackSubslide = CreateSubSlide(FeedbackSlideType.Correct, true);
                }
                if (IncorrectFeedbackSubslide == null && ShowInteractionIncorrectFeedback && FeedbackType == InteractionFeedbackType.Single)
                {
                    IncorrectFeedbackSubslide = CreateSubSlide(FeedbackSlideType.Incorrect, true);
                }
                if (TryAgainFeedbackSubslide == null && ShouldHaveTryAgainSubSlide())
                {
                    TryAgainFeedbackSubslide = CreateSubSlide(FeedbackSlideType.TryAgain, true);
                }
            }

            // The review sub-slide is checked for surveys and graded interactions alike.
            EnsureReviewSubSlide();
        }

        public void EnsureReviewSubSlide()
        {
            // Created only when the flag is on and no review sub-slide resolves from the stored
            // guid.
            if (ReviewFeedbackSubslide == null && ShowInteractionReviewFeedback)
            {
                ReviewFeedbackSubslide = CreateSubSlide(FeedbackSlideType.Review, true);
            }
        }

        /// <summary>
        /// Traced out, per-choice feedback never gets a try-again sub-slide: with several attempts
        /// the first test returns false, and with a single attempt the final expression is false.
        /// Otherwise the flag must be on and attempts must not be Single.
        /// </summary>
        private bool ShouldHaveTryAgainSubSlide()
        {
            if (this.FeedbackType == InteractionFeedbackType.Choices && Attempts != InteractionAttempts.Single)
            {
                return false;
            }

            return ShowInteractionTryAgainFeedback && !(Attempts == InteractionAttempts.Single);
        }

        /// <summary>
        /// Creates or updates one feedback sub-slide for every choice that shows feedback. Skipped
        /// entirely while importing or when the parent is not an ISlide, although
        /// UpdateChoiceSubSlides still runs at the end.
        /// </summary>
        public virtual void CreateChoiceSubSlides()
        {
            ISlide slide = Slide as ISlide;
            if (slide != null && !Importing)
            {
                foreach (var provider in Choices)
                {
                    var data = provider.GetScoringDataInstance();
                    if (data.ShowFeedback)
                    {
                        // The scoring data's Correct value decides the outcome, but for checkable
                        // buttons the Checked state takes its place.
                        bool correct = data.Correct;
                        var checkBtnProvider = provider as ICheckedButton;
                        if (checkBtnProvider != null)
                        {
                            correct = checkBtnProvider.Checked;
                        }

                        // The choice's stored guid is resolved against the slide's SubSlides; an
                        // empty or stale guid leads to a new sub-slide.
                        var subslide = slide.SubSlides.GetSlide(data.FeedbackGuid);
                        if (subslide == null)
                        {
                            // Surveys get a thank-you sub-slide per choice; graded choices get a
                            // correct or incorrect one, and the new guid is written back to the
                            // choice's scoring data.
                            subslide = IsSurvey ? CreateSubSlide(FeedbackSlideType.ThankYou, true, provider) :
                                                  CreateSubSlide(correct ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect, true, provider);
                            data.FeedbackGuid = subslide.Guid;
                        }
                        else
                        {
                            var titleShape = subslide.GetShape(PlaceholderType.Title) as ITextBoxBase;
                            if (titleShape != null)
                            {
                                var correctTitle = GetFeedbackTitle(FeedbackSlideType.Correct);
                                var incorrectTitle = GetFeedbackTitle(FeedbackSlideType.Incorrect);
                                // Default text is corrected only when it still equals the opposite
                                // outcome's default title. Example: a choice now correct whose
                                // title reads the incorrect default gets the correct default;
                                // custom titles are left as typed.
                                if ((titleShape.PlainText == correctTitle && !correct) ||
                                    (titleShape.PlainText == incorrectTitle && correct))
                                {
                                    var correctTitleRtf = correct ? correctTitle : incorrectTitle;
                                    // The replacement text is converted to RTF using the existing
                                    // shape, then assigned to it.
                                    titleShape.Text = GetRTF(correctTitleRtf, titleShape);
                                }
                            }

                            var subTitleShape = subslide.GetShape(PlaceholderType.Subtitle) as ITextBoxBase;
                            if (subTitleShape != null)
                            {
                                // The subtitle follows the same rule using the default feedback
                                // texts instead of the titles.
                                var correctSubTitle = GetFeedbackText(FeedbackSlideType.Correct);
                                var incorrectSubTitle = GetFeedbackText(FeedbackSlideType.Incorrect);
                                if ((subTitleShape.PlainText == correctSubTitle && !correct) ||
                                    (subTitleShape.PlainText == incorrectSubTitle && correct))
                                {
                                    var correctSubTitleRtf = correct ? correctSubTitle : incorrectSubTitle;
                                    subTitleShape.Text = GetRTF(correctSubTitleRtf, subTitleShape);
                                }
                            }
                        }
                    }
                }
             
                // Runs after the choice loop, so the review sub-slide is checked even when no
                // choice shows feedback.
                EnsureReviewSubSlide();
            }

            UpdateChoiceSubSlides();
        }

        /// <summary>
        /// Resolves a sub-slide name from the current project's player strings; returns an empty
        /// string when there is no player data or the type has no case.
        /// </summary>
        public static string GetFeedbackName(FeedbackSlideType feedbacktype)
        {
            IPlayerData playerdata = ProjectProvider.Current.PlayerData;
            if (playerdata != null)
            {
                switch (feedbacktype)
                {
                    case FeedbackSlideType.Correct:
                        return playerdata.GetKnownString(KnownPlayerString.CorrectName);
                    case FeedbackSlideType.Incorrect:
                        return playerdata.GetKnownString(KnownPlayerString.IncorrectName);
                    case FeedbackSlideType.ThankYou:
                        // Thank-you sub-slides are named with the PleaseReviewName string.
                        return playerdata.GetKnownString(KnownPlayerString.PleaseReviewName);
                    case FeedbackSlideType.Results:
                        return playerdata.GetKnownString(KnownPlayerString.ResultsName);
                    case FeedbackSlideType.Pass:
                        return playerdata.GetKnownString(KnownPlayerString.PassName);
                    case FeedbackSlideType.Fail:
                        return playerdata.GetKnownString(KnownPlayerString.FailName);
                    case FeedbackSlideType.TryAgain:
                        return playerdata.GetKnownString(KnownPlayerString.TryAgain);
                    case FeedbackSlideType.Review:
                        return playerdata.GetKnownString(KnownPlayerString.ReviewName);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same mapping as GetFeedbackName except for try-again, whose title reuses the incorrect
        /// string; CreateChoiceSubSlides compares shape text against these titles.
        /// </summary>
        public static string GetFeedbackTitle(FeedbackSlideType feedbacktype)
        {
            IPlayerData playerdata = ProjectProvider.Current.PlayerData;
            if (playerdata != null)
            {
                switch (feedbacktype)
                {
                    case FeedbackSlideType.Correct:
                        return playerdata.GetKnownString(KnownPlayerString.CorrectName);
                    case FeedbackSlideType.Incorrect:
                        return playerdata.GetKnownString(KnownPlayerString.IncorrectName);
                    case FeedbackSlideType.ThankYou:
                        return playerdata.GetKnownString(KnownPlayerString.PleaseReviewName);
                    case FeedbackSlideType.Results:
                        return playerdata.GetKnownString(KnownPlayerString.ResultsName);
                    case FeedbackSlideType.Pass:
                        return playerdata.GetKnownString(KnownPlayerString.PassName);
                    case FeedbackSlideType.Fail:
                        return playerdata.GetKnownString(KnownPlayerString.FailName);
                    case FeedbackSlideType.TryAgain:
                        // A try-again title therefore equals the incorrect title.
                        return playerdata.GetKnownString(KnownPlayerString.IncorrectName);
                    case FeedbackSlideType.Review:
                        return playerdata.GetKnownString(KnownPlayerString.ReviewName);
                }
            }
            return string.Empty;
        }

        #endregion
        #endregion

    }

}
