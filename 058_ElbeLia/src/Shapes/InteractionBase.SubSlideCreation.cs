/*
 * Builds and maintains an interaction's feedback sub-slides: correct, incorrect, thank-you,
 * try-again and review slides, plus one feedback slide per choice. CreateInteractionSubSlides and
 * CreateChoiceSubSlides first restore archived sub-slides, then create each one still missing
 * through the instance CreateSubSlide. That method raises creatingSubSlide and calls the static
 * CreateSubSlide inside one undo group and batch operation. The static builder swaps the layout's
 * title and body placeholders for FeedbackTextBox shapes and adds the button chosen by
 * GetFeedbackButton. The Get* lookups turn feedback and button types into player strings, and
 * EnsureCloseSubslideTrigger orders hide-sub-slide triggers before jump or exit triggers.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Design;
using ElbeLia.Properties;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Action = Zaldaren.Design.Triggers.Action;
using TextColor = Zaldaren.Model.Text.TextColor;

namespace ElbeLia.Shapes;

public abstract partial class InteractionBase : DragDropPanel,
                                                IInteractionBaseShape
{
    /// <summary>
    /// Checks the slide's own OnEnd triggers first, then each sub-slide button's triggers, passing
    /// each set to FixCloseTriggers so that a hide-sub-slide trigger precedes a jump, scene jump or
    /// exit.
    /// </summary>
    private static void EnsureCloseSubslideTrigger(ISlideBase slide)
    {
        // As named, hide receives a jump, scene-jump or exit trigger and jump receives a
        // hide-sub-slide trigger; they are passed to FixCloseTriggers in the order that matches
        // its hideTrigger and jumpTrigger parameters.
        ITriggerBase hide = null;
        ITriggerBase jump = null;

        // The loop breaks at the first OnEnd trigger of either kind, so at most one of the two
        // locals is set.
        foreach (var triggerBase in slide.Triggers)
        {
            if (triggerBase.Data.OnStringEvent == nameof(TriggerEvents.OnEnd))
            {
                if (triggerBase.Data.Action is Action.jumpToSlide or Action.jumpToScene
                    or Action.exitProject)
                {
                    hide = triggerBase;
                    break;
                }

                if (triggerBase.Data.Action == Action.hideSubSlide)
                {
                    jump = triggerBase;
                    break;
                }
            }
        }

        // If only a jump was found, FixCloseTriggers inserts a new hide trigger before it; if only
        // a hide was found, it does nothing.
        FixCloseTriggers(slide.Triggers, jump, hide, slide, nameof(TriggerEvents.OnEnd));

        ITriggerBase buttonHide = null;
        ITriggerBase buttonJump = null;

        // Each button of the sub-slide gets the same treatment, but for click triggers and with
        // the slide-level hide trigger possibly removed.
        var buttons = GetSubSlideButtons(slide as ISubSlide);

        foreach (var shape in buttons)
        {
            // buttonHide and buttonJump are reset for each shape, so a match on one button
            // does not carry into the next iteration.
            buttonHide = null;
            buttonJump = null;

            foreach (var triggerBase in shape.Triggers)
            {
                // Unlike the slide-level loop, this match ignores the event and scans the whole
                // list, so the last matching trigger of each kind wins.
                if (triggerBase.Data.Action is Action.jumpToSlide or Action.jumpToScene or Action.exitProject)
                {
                    buttonHide = triggerBase;
                }
                else if (triggerBase.Data.OnStringEvent == nameof(TriggerEvents.OnClick)
                         && triggerBase.Data.Action == Action.hideSubSlide)
                {
                    buttonJump = triggerBase;
                }
            }

            // When a button already hides the sub-slide on click, the slide's OnEnd hide trigger
            // is removed from its owner. Clearing jump makes sure later buttons do not try to
            // remove it a second time.
            if (buttonJump is not null && jump is not null)
            {
                jump.Owner.Remove(jump);
                jump = null;
            }

            FixCloseTriggers(shape.Triggers, buttonJump, buttonHide, slide, nameof(TriggerEvents.OnClick));
        }
    }

    /// <summary>
    /// Nothing happens unless a jump trigger exists. If a hide trigger also exists, the jump's
    /// Index may be raised to the hide's. If no hide trigger exists, a new one is created and
    /// inserted before the jump.
    /// </summary>
    private static void FixCloseTriggers(ITriggerCollection triggers, ITriggerBase hideTrigger,
                                         ITriggerBase jumpTrigger, ISlideBase slideToHide, string triggerEvent)
    {
        if (jumpTrigger is not null)
        {
            if (hideTrigger is not null)
            {
                // Example: hide at Index 3 and jump at Index 1 sets jump.Index to 3; hide at 1 and
                // jump at 3 leaves both unchanged.
                if (hideTrigger.Index > jumpTrigger.Index)
                {
                    jumpTrigger.Index = hideTrigger.Index;
                }
            }
            else
            {
                // The new internal trigger fires on the same event as the jump and hides
                // slideToHide, identified by its Guid.
                hideTrigger = TriggerBaseCreator.Create(string.Empty, TriggerType.Internal,
                                                        data =>
                                                        {
                                                            data.OnStringEvent = triggerEvent;

                                                            data.Action = Action.hideSubSlide;
                                                            data.ActionSubType = ActionSubType.Me;

                                                            data.HideSubSlideGuid = slideToHide.Guid;
                                                        });

                // Inserting before the jump puts the hide ahead of it in the collection's order.
                triggers.InsertBefore(jumpTrigger, hideTrigger);
            }
        }
    }

    /// <summary>
    /// Creates the interaction-level feedback sub-slides that the current settings call for. A
    /// sub-slide is only created when its property is still null, so repeated calls do not
    /// duplicate slides.
    /// </summary>
    public void CreateInteractionSubSlides()
    {
        // Restoring archived sub-slides first lets the null checks below see them and reuse them
        // instead of building new ones.
        RestoreArchivedInteractionFeedbackSubSlides();

        // Surveys get only a thank-you slide. Graded interactions may get correct, incorrect and
        // try-again slides. Both kinds may also get a review slide.
        if (this.IsSurvey)
        {
            if (this.ShowInteractionThankYouFeedback && this.FeedbackType == InteractionFeedbackType.ByInteraction &&
                this.ThankYouFeedbackSubslide is null)
            {
                this.ThankYouFeedbackSubslide = this.CreateSubSlide(FeedbackSlideType.ThankYou);
            }
        }
        else
        {
            if (this.ShowInteractionCorrectFeedback && this.FeedbackType == InteractionFeedbackType.ByInteraction &&
                this.CorrectFeedbackSubslide is null)
            {
                this.CorrectFeedbackSubslide = this.CreateSubSlide(FeedbackSlideType.Correct);
            }

            if (this.ShowInteractionIncorrectFeedback && this.FeedbackType == InteractionFeedbackType.ByInteraction &&
                this.IncorrectFeedbackSubslide is null)
            {
                this.IncorrectFeedbackSubslide = this.CreateSubSlide(FeedbackSlideType.Incorrect);
            }

            if (this.ShouldHaveTryAgainSubSlide() && this.TryAgainFeedbackSubslide is null)
            {
                this.TryAgainFeedbackSubslide = this.CreateSubSlide(FeedbackSlideType.TryAgain);
            }
        }

        // The review slide is checked for both surveys and graded interactions.
        this.EnsureReviewSubSlide();
    }

    public void EnsureReviewSubSlide()
    {
        if (this.ReviewFeedbackSubslide is null && this.ShowInteractionReviewFeedback)
        {
            this.ReviewFeedbackSubslide = this.CreateSubSlide(FeedbackSlideType.Review);
        }
    }

    /// <summary>
    /// Trace: ByInteraction with Two attempts returns false at the first check; ByInteraction with
    /// One attempt returns Show &amp;&amp; false, which is false. So a true result needs a feedback
    /// type other than ByInteraction, more than one attempt and the try-again flag set.
    /// </summary>
    private bool ShouldHaveTryAgainSubSlide()
    {
        if (this.FeedbackType == InteractionFeedbackType.ByInteraction && this.Attempts != InteractionAttempts.One)
        {
            return false;
        }

        return this.ShowInteractionTryAgainFeedback && this.Attempts != InteractionAttempts.One;
    }

    /// <summary>
    /// Per-choice feedback is only created or corrected when the owner is an ISlide and no import
    /// is running. UpdateChoiceSubSlides runs in every case.
    /// </summary>
    public virtual void CreateChoiceSubSlides()
    {
        if (this.Slide is ISlide slide && !this.Importing)
        {
            this.RestoreArchivedChoiceFeedbackSubSlides();

            foreach (var choice in this.Choices)
            {
                var scoringData = choice.GetScoringDataInstance();

                if (scoringData.ShowFeedback)
                {
                    var correct = scoringData.Correct;

                    // For checked buttons, the current Checked state replaces the stored Correct
                    // flag as the choice's correctness.
                    if (choice is ICheckedButton myButton)
                    {
                        correct = myButton.Checked;
                    }

                    // The choice's stored FeedbackGuid links it to its sub-slide. An unknown or
                    // stale guid yields null and leads to a new slide.
                    var feedback = slide.SubSlides.GetSlide(scoringData.FeedbackGuid);

                    if (feedback is null)
                    {
                        // Surveys always get a thank-you slide per choice; otherwise correctness
                        // picks Correct or Incorrect. The new slide's Guid is saved back on the
                        // scoring data.
                        feedback = IsSurvey
                                       ? this.CreateSubSlide(FeedbackSlideType.ThankYou, choice: choice)
                                       : this.CreateSubSlide(
                                                             correct
                                                                 ? FeedbackSlideType.Correct
                                                                 : FeedbackSlideType.Incorrect, choice: choice);

                        scoringData.FeedbackGuid = feedback.Guid;
                    }
                    else
                    {
                        if (feedback.GetShape(PlaceholderType.Title) is ITextBoxBase title)
                        {
                            var correctTitle = GetFeedbackTitle(FeedbackSlideType.Correct);
                            var incorrectTitle = GetFeedbackTitle(FeedbackSlideType.Incorrect);

                            // A title is only rewritten when it still holds the default text for
                            // the opposite outcome. Example: the title reads the default correct
                            // title but the choice is now incorrect, so it becomes the incorrect
                            // title. Custom text is left alone.
                            if ((title.PlainText == correctTitle && !correct) ||
                                (title.PlainText == incorrectTitle && correct))
                            {
                                var titleText = correct ? correctTitle : incorrectTitle;

                                // GetRTF writes the new text into the title's existing rich text,
                                // so its formatting is kept.
                                title.Text = GetRTF(titleText, title);
                            }
                        }

                        if (feedback.GetShape(PlaceholderType.Body) is ITextBoxBase body)
                        {
                            var feedba = GetFeedbackText(FeedbackSlideType.Correct);

                            var feedbaInco = GetFeedbackText(FeedbackSlideType.Incorrect);

                            // The same default-text swap as for the title, applied to the body
                            // using the correct and incorrect body strings.
                            if ((body.PlainText == feedba && !correct) ||
                                (body.PlainText == feedbaInco && correct))
                            {
                                var feedb = correct ? feedba : feedbaInco;

                                body.Text = GetRTF(feedb, body);
                            }
                        }
                    }
                }
            }

            this.EnsureReviewSubSlide();
        }

        this.UpdateChoiceSubSlides();
    }

    /// <summary>
    /// Gives the name a new feedback sub-slide receives. It matches GetFeedbackTitle except for
    /// TryAgain, which uses the TryAgain string rather than the incorrect title.
    /// </summary>
    public static string GetFeedbackName(FeedbackSlideType feedbacktype)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                    return playerData.GetKnownString(KnownPlayerString.CorrectFeedbackTitle);

                case FeedbackSlideType.Incorrect:
                    return playerData.GetKnownString(KnownPlayerString.IncorrectFeedbackTitle);

                case FeedbackSlideType.ThankYou:
                    return playerData.GetKnownString(KnownPlayerString.ThankYouFeedbackTitle);

                case FeedbackSlideType.Results:
                    return playerData.GetKnownString(KnownPlayerString.ResultsFeedBackTitle);

                case FeedbackSlideType.Invalid:
                    return playerData.GetKnownString(KnownPlayerString.InvalidFeedbackTitle);

                case FeedbackSlideType.MaxAttempts:
                    return playerData.GetKnownString(KnownPlayerString.MaximumAttemptsFeedBackTitle);

                case FeedbackSlideType.TryAgain:
                    return playerData.GetKnownString(KnownPlayerString.TryAgain);

                case FeedbackSlideType.Review:
                    return playerData.GetKnownString(KnownPlayerString.PostQuizReviewFeedBackTitle);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Default title text per feedback type. CreateChoiceSubSlides compares these strings to detect
    /// untouched titles. TryAgain shares the incorrect title.
    /// </summary>
    public static string GetFeedbackTitle(FeedbackSlideType feedbacktype)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                    return playerData.GetKnownString(KnownPlayerString.CorrectFeedbackTitle);

                case FeedbackSlideType.Incorrect:
                    return playerData.GetKnownString(KnownPlayerString.IncorrectFeedbackTitle);

                case FeedbackSlideType.ThankYou:
                    return playerData.GetKnownString(KnownPlayerString.ThankYouFeedbackTitle);

                case FeedbackSlideType.Results:
                    return playerData.GetKnownString(KnownPlayerString.ResultsFeedBackTitle);

                case FeedbackSlideType.Invalid:
                    return playerData.GetKnownString(KnownPlayerString.InvalidFeedbackTitle);

                case FeedbackSlideType.MaxAttempts:
                    return playerData.GetKnownString(KnownPlayerString.MaximumAttemptsFeedBackTitle);

                case FeedbackSlideType.TryAgain:
                    return playerData.GetKnownString(KnownPlayerString.IncorrectFeedbackTitle);

                case FeedbackSlideType.Review:
                    return playerData.GetKnownString(KnownPlayerString.PostQuizReviewFeedBackTitle);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Default body text per feedback type. Review has no case here, so it yields an empty string,
    /// as does a missing project or player data.
    /// </summary>
    public static string GetFeedbackText(FeedbackSlideType feedbacktype)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                    return playerData.GetKnownString(KnownPlayerString.YouAreCorrectText);

                case FeedbackSlideType.Incorrect:
                    return playerData.GetKnownString(KnownPlayerString.ThatsInCorrectText);

                case FeedbackSlideType.ThankYou:
                    return playerData.GetKnownString(KnownPlayerString.ThankYouText);

                case FeedbackSlideType.Results:
                    return playerData.GetKnownString(KnownPlayerString.YourResultsText);

                case FeedbackSlideType.Invalid:
                    return playerData.GetKnownString(KnownPlayerString.InvalidAnswerText);

                case FeedbackSlideType.MaxAttempts:
                    return playerData.GetKnownString(KnownPlayerString.MaximumAttemptsText);

                case FeedbackSlideType.TryAgain:
                    return playerData.GetKnownString(KnownPlayerString.TryAgain);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same mapping as GetFeedbackText, but resolved for the given language; Review again falls
    /// through to an empty string.
    /// </summary>
    public static string GetFeedbackTextForLanguage(ILanguage language, FeedbackSlideType feedbacktype)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.YouAreCorrectText);

                case FeedbackSlideType.Incorrect:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.ThatsInCorrectText);

                case FeedbackSlideType.ThankYou:
                    return playerData.GetKnownStringForLanguage(language,
                                                                KnownPlayerString.ThankYouText);

                case FeedbackSlideType.Results:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.YourResultsText);

                case FeedbackSlideType.Invalid:
                    return playerData.GetKnownStringForLanguage(language,
                                                                KnownPlayerString.InvalidAnswerText);

                case FeedbackSlideType.MaxAttempts:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.MaximumAttemptsText);

                case FeedbackSlideType.TryAgain:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.TryAgain);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Language-specific counterpart of GetFeedbackTitle, with the same mapping including TryAgain
    /// to the incorrect title.
    /// </summary>
    public static string GetFeedbackTitleForLanguage(ILanguage language, FeedbackSlideType feedbacktype)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.CorrectFeedbackTitle);

                case FeedbackSlideType.Incorrect:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.IncorrectFeedbackTitle);

                case FeedbackSlideType.ThankYou:
                    return playerData.GetKnownStringForLanguage(language,
                                                                KnownPlayerString.ThankYouFeedbackTitle);

                case FeedbackSlideType.Results:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.ResultsFeedBackTitle);

                case FeedbackSlideType.Invalid:
                    return playerData.GetKnownStringForLanguage(language,
                                                                KnownPlayerString.InvalidFeedbackTitle);

                case FeedbackSlideType.MaxAttempts:
                    return playerData.GetKnownStringForLanguage(language,
                                                                KnownPlayerString.MaximumAttemptsFeedBackTitle);

                case FeedbackSlideType.TryAgain:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.IncorrectFeedbackTitle);

                case FeedbackSlideType.Review:
                    return playerData.GetKnownStringForLanguage(language, KnownPlayerString.PostQuizReviewFeedBackTitle);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// The button's player string comes from the FeedBackButtonsAttribute lookup for the button
    /// type.
    /// </summary>
    public static string GetFeedbackButtonText(FeedBackButtons buttonType)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            var attribt = FeedBackButtonsAttribute.GetFeedbackButton(buttonType);

            return playerData.GetKnownString(attribt.PlayerString);
        }

        return string.Empty;
    }

    public static string GetFeedbackButtonTextForLanguage(ILanguage language, FeedBackButtons buttonType)
    {
        var playerData = ProjectProvider.Current?.PlayerData;

        if (playerData is not null)
        {
            var attribt = FeedBackButtonsAttribute.GetFeedbackButton(buttonType);

            return playerData.GetKnownStringForLanguage(language, attribt.PlayerString);
        }

        return string.Empty;
    }

    /// <summary>
    /// Chooses which button a feedback sub-slide gets: Continue for most types, Ok for Invalid and
    /// TryAgain for TryAgain.
    /// </summary>
    public static FeedBackButtons? GetFeedbackButton(FeedbackSlideType feedbacktype)
    {
        switch (feedbacktype)
        {
            case FeedbackSlideType.Correct:
            case FeedbackSlideType.Incorrect:
            case FeedbackSlideType.ThankYou:
            case FeedbackSlideType.Results:
            case FeedbackSlideType.MaxAttempts:
                return FeedBackButtons.Continue;

            case FeedbackSlideType.Invalid:
                return FeedBackButtons.Ok;

            case FeedbackSlideType.TryAgain:
                return FeedBackButtons.TryAgain;
        }

        // Review and any unlisted type get null, and CreateSubSlide then adds no button.
        return null;
    }

    /// <summary>
    /// Uses the placeholder's current text as the formatting template, with no color change and
    /// alignment left untouched, since doalignment is false.
    /// </summary>
    public static string GetRTF(string plaintext, IPlaceholder placeholder)
    {
        return GetRTF(plaintext, placeholder.Text, Color.Empty, HorizontalAlignment.Left, false);
    }

    /// <summary>
    /// Same as the placeholder overload, taking the template from the shape's text.
    /// </summary>
    public static string GetRTF(string plaintext, IShape textBox)
    {
        return GetRTF(plaintext, textBox.Text, Color.Empty, HorizontalAlignment.Left, false);
    }

    /// <summary>
    /// Writes plaintext into the formatting of placeholderText and returns the editor's document
    /// state. With a null or empty template, the plain text is returned unchanged.
    /// </summary>
    public static string GetRTF(string plaintext, string placeholderText, Color forecolor,
                                HorizontalAlignment alignment, bool doalignment,
                                bool rightToLeft = false, FontStyle? fontStyle = null)
    {
        var text = plaintext;

        if (!string.IsNullOrEmpty(placeholderText))
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(placeholderText);

                // Selecting everything and assigning the range's text replaces all content while
                // working inside the loaded document rather than building a new one.
                editor.Control.SelectAll();

                var range = editor.Control.Document.Selection;

                range.Text = plaintext;

                // Color.Empty means the loaded color is kept.
                if (forecolor != Color.Empty)
                {
                    range.Font.ForeColor = (TextColor)forecolor;
                }

                // Alignment is applied only on request; an alignment other than Left, Center or
                // Right then throws.
                if (doalignment)
                {
                    switch (alignment)
                    {
                        case HorizontalAlignment.Center:
                            range.Paragraph.Alignment = TextAlign.Center;
                            break;

                        case HorizontalAlignment.Left:
                            range.Paragraph.Alignment = TextAlign.Left;
                            break;

                        case HorizontalAlignment.Right:
                            range.Paragraph.Alignment = TextAlign.Right;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(alignment));
                    }
                }

                if (fontStyle is not null)
                {
                    range.Font.SetStyle(fontStyle.Value);
                }

                // RightToLeft is always assigned, so the default false clears any right-to-left
                // setting in the template.
                range.Paragraph.RightToLeft = rightToLeft;

                text = editor.Control.Document.State;
            }
        }

        return text;
    }

    /// <summary>
    /// Creates a FeedbackTextBox on the slide that takes over the placeholder's appearance and
    /// alignment, or lays itself out by fixed rules when there is no placeholder. The placeholder
    /// is detached afterwards.
    /// </summary>
    public static ITextBox ReplacePlaceHolder(FeedbackSlideType type, IPlaceholder placeholder,
                                              ISlideBase slidebase, bool istitle)
    {
        var feedback = ShapeFactory.Create<FeedbackTextBox>(slidebase);

        feedback.IsTitle = istitle;

        feedback.SlideType = type;

        // IsTitle and SlideType are set before ResetPlainText runs, so the reset happens with both
        // already in place.
        feedback.ResetPlainText();

        if (placeholder is not null)
        {
            feedback.SetPlaceholder(placeholder);

            feedback.Appearance.CopyFrom(placeholder.Appearance);

            feedback.HorizontalAlign = placeholder.HorizontalAlign;

            feedback.VerticalAlign   = placeholder.VerticalAlign;

            feedback.ResetPlaceholderText();
        }
        else
        {
            // Without a placeholder, the box spans the slide width less 20 and starts at 10,
            // leaving 10 on each side.
            feedback.Width = slidebase.Size.Width - 20;

            feedback.Left = 10;

            feedback.VerticalAlign = VerticalAlign.Middle;

            feedback.Autofit = Autofit.None;

            feedback.HorizontalAlign = HorizontalAlign.Center;

            // Example: a slide height of 540 gives a top of 135 for the title and 270 for the
            // body.
            var top = slidebase.Size.Height / 4;

            if (istitle)
            {
                feedback.Top = top;

                feedback.PlaceholderType = PlaceholderType.Title;
            }
            else
            {
                feedback.Top = top * 2;

                feedback.PlaceholderType = PlaceholderType.Body;
            }
        }

        // The new box is selected and its layer redrawn.
        feedback.Layer.Select(ShapeSelectionReason.Added);

        feedback.Layer.Invalidate();

        if (placeholder is not null)
        {
            // The placeholder is detached only after its appearance and alignment have been copied
            // to the new box.
            placeholder.Owner = null;
        }

        return feedback;
    }

    /// <summary>
    /// The default treats the choice itself as its shape, returning null when it is not an IShape.
    /// Overrides may map choices to other shapes.
    /// </summary>
    protected virtual IShape GetChoiceShape(IScoringDataProvider choice)
    {
        return choice as IShape;
    }

    /// <summary>
    /// Wraps the static builder. creatingSubSlide stays true for the whole call and is reset in
    /// finally, even if creation throws.
    /// </summary>
    protected ISubSlide CreateSubSlide(FeedbackSlideType feedbackSlideType, bool addEvents = true, IScoringDataProvider choice = null)
    {
        this.creatingSubSlide = true;

        ISubSlide feedbacksub;

        try
        {
            feedbacksub = CreateSubSlide(this.Slide as ISlide, feedbackSlideType, addEvents, this.GetChoiceShape(choice), this.resultsfeedbackguid);

            // Events are attached only when requested and a sub-slide was actually returned.
            if (addEvents && feedbacksub is not null)
            {
                this.AddEvents(feedbacksub);
            }
        }
        finally
        {
            this.creatingSubSlide = false;
        }

        return feedbacksub;
    }

    /// <summary>
    /// Builds one feedback sub-slide under the slide's sub-slides as a single undo step within one
    /// batch operation.
    /// </summary>
    public static ISubSlide CreateSubSlide(ISlide slide, FeedbackSlideType feedbackSlideType, bool addEvents, IShape choiceShape, Guid resultsfeedbackguid)
    {
        using (var undo = slide.UndoManager.BeginUndoGrouping(CaptureResources.Resources.SlideLayer))
        {
            // The root slide's sub-slide collection is recorded in the undo group before any
            // change, so undoing removes the new sub-slide.
            undo.Add(slide.RootSlide.SubSlides);

            using (new BatchOperation(nameof(CreateSubSlide), slide.Project))
            {
                // Review slides come from CreateReviewSubSlide and skip the layout, placeholder
                // and button steps below.
                if (feedbackSlideType == FeedbackSlideType.Review)
                {
                    var feedbacksub = CreateReviewSubSlide(slide);

                    return feedbacksub;
                }

                // Without a choice shape, the sub-slide is tied to Guid.Empty rather than to a
                // choice.
                var guid = Guid.Empty;

                if (choiceShape is not null)
                {
                    guid = choiceShape.Guid;
                }

                var feedbackname = GetFeedbackName(feedbackSlideType);

                // TryAgain slides start with an empty name and only receive theirs after the
                // button is created. Every feedback slide is modal, pauses the main timeline,
                // stops other sub-slides and does not hide at the end of its time.
                var feedback = new FeedbackSubSlide(slide.SubSlides, feedbackSlideType == FeedbackSlideType.TryAgain ? string.Empty : feedbackname, guid)
                {
                    Layout = exTheme.GetDefaultFeedbackLayout (slide.Theme, feedbackSlideType, slide.DefaultFeedbackMaster),

                    HideAtTimeEnd = false,
                    Modal         = true,
                    PauseMainTimeline = true,
                    HideAllDuringExtendedTime = false,
                    StopOtherSubSlides = true
                };

                var placeholder = feedback.GetPlaceholder(PlaceholderType.Title);

                // If the layout has no title placeholder, GetPlaceholder's null makes
                // ReplacePlaceHolder use its fixed layout instead.
                ReplacePlaceHolder(feedbackSlideType, placeholder, feedback, true);

                var placeholder2 = feedback.GetPlaceholder(PlaceholderType.Body);

                ReplacePlaceHolder(feedbackSlideType, placeholder2, feedback, false);

                // Every type reaching this point except Review maps to a button in
                // GetFeedbackButton; unlisted types get none.
                var buttonType = GetFeedbackButton(feedbackSlideType);

                if (buttonType.HasValue)
                {
                    FeedBackButtons type = buttonType.Value;

                    // resultsfeedbackguid is passed on to the button together with the slide type.
                    CreateButton(feedback, type, resultsfeedbackguid, feedbackSlideType);
                }

                if (feedbackSlideType == FeedbackSlideType.TryAgain)
                {
                    feedback.Name = feedbackname;
                }

                // Selecting the owning slide's time manager as the root's selected one completes
                // the creation.
                slide.RootSlide.SetSelectedTimeManager(slide as ITimeManager, TimeManagerChangeReason.Selected);

                return feedback;
            }
        }
    }
}
