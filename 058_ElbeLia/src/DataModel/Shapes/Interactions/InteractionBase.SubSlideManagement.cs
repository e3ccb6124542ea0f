/*
 * Builds, updates and removes the feedback subslides that belong to an interaction, and supplies
 * the default feedback strings, button types and text formatting they use. CreateSubSlide builds a
 * modal subslide from the theme's default feedback layout. ReplacePlaceHolder puts feedback text
 * boxes in place of its header and footer placeholders, and CreateButton adds the button chosen by
 * GetFeedbackButton. AddEvents and RemoveEvents attach and detach the same handlers, which call
 * NotifyChange when a subslide's shapes or timing change. The shared creatingSubSlide flag
 * silences those handlers while a subslide is being built. UpdateChoiceSubSlides and
 * UpdateChoiceSubSlide re-type per-choice subslides as correct, incorrect or survey and rebuild
 * their branching trigger inside undo groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.DataModel;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.DataModel;
using Zaldaren.Player;
using ElbeLia.DataModel.Slides;
using ElbeLia.Design;
using ElbeLia.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.DataModel.Attributes;
using Zaldaren.Design.Ai;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.DataModel.Shapes;
using ElbeLia.Shapes;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape where TModel : InteractionBaseShapeModel, new()
    {
        /// <summary>
        /// Maps a feedback slide type to the player's localized message. Review and any unlisted
        /// value fall through to an empty string, as does every type when the project has no player
        /// data.
        /// </summary>
        public static string GetFeedbackText(FeedbackSlideType feedbacktype)
        {
            var playerData = ProjectProvider.Current.PlayerData;

            if (playerData != null)
            {
                switch (feedbacktype)
                {
                    case FeedbackSlideType.Correct:
                        return playerData.GetKnownString(KnownPlayerString.CorrectSlideMessage);
                    case FeedbackSlideType.Incorrect:
                        return playerData.GetKnownString(KnownPlayerString.IncorrectSlideMessage);
                    case FeedbackSlideType.Try:
                        return playerData.GetKnownString(KnownPlayerString.TryAgainSlideMessage);
                    case FeedbackSlideType.Attempts:
                        return playerData.GetKnownString(KnownPlayerString.AttemptsRemaining);
                    case FeedbackSlideType.Thankyou:
                        return playerData.GetKnownString(KnownPlayerString.ThankYou);
                    case FeedbackSlideType.Final:
                        return playerData.GetKnownString(KnownPlayerString.FinalScoreSlideMessage);
                    case FeedbackSlideType.Results:
                        return playerData.GetKnownString(KnownPlayerString.ReviewSlideMessage);
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Looks up the player string recorded on the FeedBackButtonsAttribute for the button.
        /// Returns an empty string when the project has no player data.
        /// </summary>
        public static string GetFeedbackButtonText(FeedBackButtons buttonType)
        {
            var playerData = ProjectProvider.Current.PlayerData;

            if (playerData != null)
            {
                FeedBackButtonsAttribute feedbackButton = FeedBackButtonsAttribute.GetFeedbackButton(buttonType);
                return playerData.GetKnownString(feedbackButton.PlayerString);
            }

            return string.Empty;
        }

        /// <summary>
        /// Every ordinary feedback type gets Continue, the attempts slide gets Try and the results
        /// slide gets Review. Review itself and any other value get null, and the caller then adds
        /// no button.
        /// </summary>
        public static FeedBackButtons? GetFeedbackButton(FeedbackSlideType feedbacktype)
        {
            switch (feedbacktype)
            {
                case FeedbackSlideType.Correct:
                case FeedbackSlideType.Incorrect:
                case FeedbackSlideType.Try:
                case FeedbackSlideType.Thankyou:
                case FeedbackSlideType.Final:
                    return FeedBackButtons.Continue;

                case FeedbackSlideType.Attempts:
                    return FeedBackButtons.Try;

                case FeedbackSlideType.Results:
                    return FeedBackButtons.Review;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Replaces the placeholder's text with plaintext but keeps its formatting, without
        /// changing colour or alignment. Right-to-left is turned off.
        /// </summary>
        public static string GetRTF(string plaintext, IPlaceholder placeholder)
        {
            return GetRTF(plaintext, placeholder.Text, Color.Empty, HorizontalAlignment.Left, false);
        }

        /// <summary>
        /// Same as the placeholder overload, taking the formatted text from an existing shape
        /// instead.
        /// </summary>
        public static string GetRTF(string plaintext, IShape textBox)
        {
            return GetRTF(plaintext, textBox.Text, Color.Empty, HorizontalAlignment.Left, false);
        }

        /// <summary>
        /// When placeholderText is null or empty, plaintext is returned unchanged rather than as
        /// formatted text. Otherwise the result is the editor's serialized state, which is the same
        /// form LoadRtfOrState reads.
        /// </summary>
        public static string GetRTF(string plaintext, string placeholderText, Color forecolor, HorizontalAlignment alignment, bool doalignment, bool rightToLeft = false, FontStyle? fontStyle = null)
        {
            var rtfText = plaintext;

            if (!string.IsNullOrEmpty(placeholderText))
            {
                // A throwaway editor loads the formatted text, selects everything and overwrites
                // it, so the loaded document's formatting stays in the output.
                using (var editor = new TextEditor())
                {
                    editor.LoadRtfOrState(placeholderText);
                    editor.Control.SelectAll();
                    var range = editor.Control.Document.Selection;
                    range.Text = plaintext;

                    // Color.Empty means keep the colour from the loaded text.
                    if (forecolor != Color.Empty)
                    {
                        range.Font.ForeColor = forecolor;
                    }

                    // The alignment is applied only when doalignment is true. Any
                    // HorizontalAlignment value outside the three handled here throws.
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

                    if (fontStyle != null)
                    {
                        range.Font.SetStyle(fontStyle.Value);
                    }

                    // Set on every call, so a false argument also clears right-to-left text that
                    // came from the loaded document.
                    range.Paragraph.RightToLeft = rightToLeft;
                    rtfText = editor.Control.Document.State;
                }
            }

            return rtfText;
        }

        /// <summary>
        /// Creates the feedback text box for one header or footer slot. Setting IsTitle and
        /// SlideType before ResetPlainText lets the box fill in the default text for that slot and
        /// type.
        /// </summary>
        public static ITextBox ReplacePlaceHolder(FeedbackSlideType type, IPlaceholder placeholder, ISlideBase slidebase, bool istitle)
        {
            FeedbackTextBox textbox = ShapeFactory.Create<FeedbackTextBox>(slidebase);
            textbox.IsTitle = istitle;
            textbox.SlideType = type;
            textbox.ResetPlainText();

            if (placeholder != null)
            {
                // With a placeholder, the box takes the placeholder's binding, appearance and
                // alignment, then resets its text to match the placeholder.
                textbox.SetPlaceholder(placeholder);

                textbox.Appearance.CopyFrom(placeholder.Appearance);
                textbox.HorizontalAlign = placeholder.HorizontalAlign;
                textbox.VerticalAlign = placeholder.VerticalAlign;

                textbox.ResetPlaceholderText();
            }
            else
            {
                // Without a placeholder, the box spans the slide with a 10 unit margin on each
                // side. On a 720 by 540 slide it is 700 wide at left 10, with the title at top 135
                // (a quarter of the height) and the body at top 270 (half the height).
                textbox.Width = (float)(slidebase.Size.Width - 20);
                textbox.Left = 10;
                textbox.VerticalAlign = VerticalAlign.Middle;
                textbox.Autofit = Autofit.AutofitSize;
                textbox.HorizontalAlign = HorizontalAlign.Left;
                var y = slidebase.Size.Height / 4;

                if (istitle)
                {
                    textbox.Top = (float)y;
                    textbox.PlaceholderType = PlaceholderType.Header;
                }
                else
                {
                    textbox.Top = (float)(y * 2);
                    textbox.PlaceholderType = PlaceholderType.Footer;
                }
            }

            // Selects the new box as an added shape and redraws its layer.
            textbox.Layer.Select(ShapeSelectionReason.Added);
            textbox.Layer.Invalidate();

            if (placeholder != null)  // required so that the subslide will still show, since we moved the placeholder
            {
                placeholder.Owner = null;
            }

            return textbox;
        }

        /// <summary>
        /// Overridable hook that turns a choice into the shape its subslide is tied to. By default
        /// it is a plain cast, so a choice that is not an IShape gives null and the subslide gets
        /// an empty shape guid.
        /// </summary>
        protected virtual IShape GetChoiceShape(IScoringDataProvider choice)
        {
            return choice as IShape;
        }




        /// <summary>
        /// While the flag is set, the ShapeAdded and ShapeRemoved handlers skip NotifyChange for
        /// shapes placed during construction. The finally block clears the flag even if creation
        /// throws.
        /// </summary>
        protected ISubSlide CreateSubSlide(FeedbackSlideType feedbackSlideType, bool addEvents = true, IScoringDataProvider choice = null)
        {
            ISubSlide subSlide = null;
            creatingSubSlide = true;
            try
            {
                subSlide = CreateSubSlide(Slide as ISlide, feedbackSlideType, addEvents, GetChoiceShape(choice), Model.Properties.ResultsFeedbackGuid);
                if (addEvents && subSlide != null)
                {
                    // Handlers are attached only after the subslide is fully built, and only when
                    // addEvents is true.
                    AddEvents(subSlide);
                }
            }
            finally
            {
                creatingSubSlide = false;
            }

            return subSlide;
        }

        /// <summary>
        /// Builds a feedback subslide under slide. The undo group captures the root slide's
        /// subslide collection before anything changes, so one undo removes the whole subslide. The
        /// batch operation wraps every model change inside it.
        /// </summary>
        public static ISubSlide CreateSubSlide(ISlide slide, FeedbackSlideType feedbackSlideType, bool addEvents, IShape choiceShape, Guid resultsfeedbackguid)
        {
            ISubSlide subSlide;
            using (IUndoGroup group = slide.UndoManager.BeginUndoGrouping(CaptureResources.Resources.SlideLayer, null))
            {
                group.Add(slide.RootSlide.SubSlides);
                using (new BatchOperation("CreateSubSlide", slide.Project, true))
                {
                    subSlide = null;

                    // Review subslides take their own path and return early. They get no header or
                    // title text box, no button and no time-manager reselection.
                    if (feedbackSlideType == FeedbackSlideType.Review)
                    {
                        return CreateReviewSubSlide(slide);
                    }

                    // The subslide is linked to the choice shape's guid, or to Guid.Empty when
                    // there is no choice.
                    Guid shapeguid = Guid.Empty;

                    if (choiceShape != null)
                    {
                        shapeguid = choiceShape.Guid;
                    }

                    var name = GetFeedbackName(feedbackSlideType);
                    // A results subslide is constructed with an empty name and receives its name
                    // only after its button has been created. The subslide is modal, pauses the
                    // main timeline and stops other subslides while it shows.
                    FeedbackSubSlide sub = new FeedbackSubSlide(slide.SubSlides, feedbackSlideType == FeedbackSlideType.Results ? string.Empty : name, shapeguid)
                    {
                        Layout = exTheme.GetDefaultFeedbackLayout(slide.Theme, feedbackSlideType, slide.DefaultFeedbackMaster),

                        HideAtTimeEnd = false,
                        Modal = true,
                        PauseMainTimeline = true
                    };
                    sub.HideAllDuringExtendedTime = false;
                    sub.StopOtherSubSlides = true;
                    subSlide = sub;

                    // The header placeholder becomes the title box and the footer placeholder
                    // becomes the body text box. A missing placeholder gives a positioned box
                    // instead.
                    var headerplaceholder = subSlide.GetPlaceholder(PlaceholderType.Header);
                    ReplacePlaceHolder(feedbackSlideType, headerplaceholder, subSlide, true);

                    var footerplaceholder = subSlide.GetPlaceholder(PlaceholderType.Footer);
                    ReplacePlaceHolder(feedbackSlideType, footerplaceholder, subSlide, false);

                    // Gets the button type for this feedback type and adds the button only when
                    // one is returned. The results feedback guid is passed along to CreateButton.
                    FeedBackButtons? button = GetFeedbackButton(feedbackSlideType);
                    if (button != null)
                    {
                        CreateButton(subSlide, button.Value, resultsfeedbackguid, feedbackSlideType);
                    }

                    if (feedbackSlideType == FeedbackSlideType.Results)
                    {
                        subSlide.Name = name;
                    }

                    // After building the subslide, the parent slide's time manager is selected
                    // again.
                    slide.RootSlide.SetSelectedTimeManager(slide, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.None);
                }
            }

            return subSlide;
        }

        /// <summary>
        /// Gives the review subslide its theme's default review layout and adds a rounded callout
        /// with its pointer hidden to hold the review text.
        /// </summary>
        private static ITextBox CreateReviewShape(ISubSlide subslide)
        {
            subslide.Layout = null;
            subslide.Layout = exTheme.GetDefaultFeedbackLayout(subslide.Theme, FeedbackSlideType.Review, subslide.RootSlide.DefaultFeedbackMaster);
            var footerplaceholder = subslide.GetPlaceholder(PlaceholderType.Footer);
            var textbox = (ITextBox)ShapeFactory.Create<RoundedRectangularCalloutShape>(subslide, Zaldaren.Configuration.Features.ModelChangeCaptions);

            if (textbox.Renderer is ICalloutBaseShapeRenderer renderer)
            {
                renderer.ShowVertex = false;
            }
            // With a footer placeholder, the callout takes the placeholder's binding, font,
            // colours and alignment, turns on text shadow and detaches the placeholder, as
            // ReplacePlaceHolder does. Without one, the callout keeps the settings it was created
            // with.
            if (footerplaceholder != null)
            {
                textbox.SetPlaceholder(footerplaceholder);
                textbox.Appearance.DefaultFontName = footerplaceholder.Appearance.DefaultFontName;
                textbox.Appearance.DefaultForeColor = footerplaceholder.Appearance.DefaultForeColor;
                textbox.Appearance.ForeColor = footerplaceholder.Appearance.ForeColor;
                textbox.HorizontalAlign = footerplaceholder.HorizontalAlign;
                textbox.VerticalAlign = footerplaceholder.VerticalAlign;
                textbox.TextShadow = true;
                footerplaceholder.Owner = null;
            }

            return textbox;
        }

        /// <summary>
        /// Review subslides are tied to no choice (Guid.Empty). Unlike other feedback subslides,
        /// they leave other subslides playing.
        /// </summary>
        private static ISubSlide CreateReviewSubSlide(ISlide slide)
        {
            var name = GetFeedbackName(FeedbackSlideType.Review);
            FeedbackSubSlide sub = new FeedbackSubSlide(slide.SubSlides, name, Guid.Empty)
            {
                Layout = exTheme.GetDefaultFeedbackLayout(slide.Theme, FeedbackSlideType.Review, slide.DefaultFeedbackMaster)
            };

            CreateReviewShape(sub);

            sub.StopOtherSubSlides = false;
            return sub;
        }

        /// <summary>
        /// Removes the interaction-level feedback subslides and detaches their handlers.
        /// RemoveSubSlide skips any of the four that is null.
        /// </summary>
        private void RemoveInteractionSubSlides()
        {
            RemoveSubSlide(CorrectFeedbackSubslide, true);
            RemoveSubSlide(IncorrectFeedbackSubslide, true);
            RemoveSubSlide(ThankYouFeedbackSubslide, true);
            RemoveSubSlide(TryAgainFeedbackSubslide, true);
        }

        public void RemoveUnshownChoiceSubslides()
        {
            RemoveChoiceSubSlides(true);
        }

        /// <summary>
        /// For each choice, removes the subslide found through its scoring data's FeedbackGuid.
        /// With unshownOnly set, only choices whose ShowFeedback is false are removed. Lookups that
        /// find nothing pass null, which RemoveSubSlide ignores. Handlers are not detached on this
        /// path.
        /// </summary>
        protected virtual void RemoveChoiceSubSlides(bool unshownOnly)
        {
            var slide = Slide as ISlide;

            if (slide != null && Choices != null)
            {
                foreach (var choice in Choices)
                {
                    var scoringdata = choice.GetScoringDataInstance();

                    bool remove = true;
                    if (unshownOnly)
                    {
                        remove = !scoringdata.ShowFeedback;
                    }

                    if (remove)
                    {
                        var subslide = slide.SubSlides.GetSlide(scoringdata.FeedbackGuid);
                        RemoveSubSlide(subslide, false);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the owning slide is not an ISlide or subSlide is null. Handlers are
        /// detached before removal, while the subslide's shapes can still be reached.
        /// </summary>
        protected void RemoveSubSlide(ISubSlide subSlide, bool removeEvents)
        {
            var slide = Slide as ISlide;

            if (slide != null && subSlide != null)
            {
                if (removeEvents)
                {
                    RemoveEvents(subSlide);
                }
                slide.SubSlides.Remove(subSlide);
            }
        }

        /// <summary>
        /// Subscribes to the feedback text box's timing and to shape additions and removals on the
        /// subslide. It must be paired with one RemoveEvents, because calling it twice subscribes
        /// twice and doubles every notification.
        /// </summary>
        private void AddEvents(ISubSlide subSlide)
        {
            if (subSlide != null)
            {
                var tb = GetSubSlideFeedbackTextBox(subSlide);
                if (tb != null)
                {
                    tb.TimeChanged += tb_TimeChanged;
                }
                subSlide.Slide.ShapeRemoved += subSlide_ShapeRemoved;
                subSlide.Slide.ShapeAdded += subSlide_ShapeAdded;
            }
        }

        /// <summary>
        /// The exact mirror of AddEvents, detaching the same three handlers.
        /// </summary>
        private void RemoveEvents(ISubSlide subSlide)
        {
            if (subSlide != null)
            {
                var tb = GetSubSlideFeedbackTextBox(subSlide);
                if (tb != null)
                {
                    tb.TimeChanged -= tb_TimeChanged;
                }
                subSlide.Slide.ShapeRemoved -= subSlide_ShapeRemoved;
                subSlide.Slide.ShapeAdded -= subSlide_ShapeAdded;
            }
        }

        private void tb_TimeChanged(object sender, EventArgs e)
        {
            NotifyChange();
        }

        private void subSlide_ShapeRemoved(object sender, ShapeEventArgs e)
        {
            OnSubSlideShapeRemoved(sender, e);
        }

        /// <summary>
        /// Overridable. Reports the change only outside subslide construction.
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
        /// Outside construction, reports the change and watches each added sound's timing. Sounds
        /// added while the subslide is being built are never watched.
        /// </summary>
        protected virtual void OnSubSlideShapeAdded(object sender, ShapeEventArgs e)
        {
            if (!creatingSubSlide)
            {
                NotifyChange();

                foreach (var s in e.Shapes)
                {
                    if (s is ISound sound)
                    {
                        sound.TimeChanged += s_TimeChanged;
                    }
                }
            }
        }

        /// <summary>
        /// A one-shot handler: once the sound has an asset, it unsubscribes itself and reports a
        /// single change. Time changes before then are ignored.
        /// </summary>
        private void s_TimeChanged(object sender, EventArgs e)
        {
            var asset = sender as ISound;
            if (asset != null && asset.Asset != null)
            {
                asset.TimeChanged -= s_TimeChanged;
                NotifyChange();
            }
        }

        /// <summary>
        /// Only per-choice feedback is updated, and all the updates fall inside one undo group.
        /// Choices without a subslide are skipped.
        /// </summary>
        public virtual void UpdateChoiceSubSlides()
        {
            if (FeedbackType == InteractionFeedbackType.PerChoice)
            {
                using (UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateFeedback))
                {
                    foreach (var choice in Choices)
                    {
                        var subSlide = GetSubSlide(choice.GetScoringDataInstance().FeedbackGuid);
                        if (subSlide != null)
                        {
                            var correct = choice.GetScoringDataInstance().Correct;

                            // For checked-button choices, the checked state decides the correct or
                            // incorrect type instead of the scoring data's Correct flag.
                            if (choice is ICheckedButton radio)
                            {
                                correct = radio.Checked;
                            }

                            UpdateChoiceSubSlide(subSlide, correct);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-types one choice subslide and rebuilds its branching from its current trigger, inside
        /// its own undo group nested in any group the caller has open.
        /// </summary>
        protected void UpdateChoiceSubSlide(ISubSlide subSlide, bool correct)
        {
            using (var group = UndoManager.BeginUndoGrouping(CaptureResources.Resources.UpdateFeedback))
            {
                // Survey interactions always use Try. Otherwise correct gives Correct and
                // incorrect gives Incorrect.
                var feedbackSlideType = FeedbackSlideType.Try;

                if (!IsSurvey)
                {
                    feedbackSlideType = correct ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect;
                }

                // The default layout is reapplied only when the user has not modified the layout
                // and the subslide does not already use the default for this type. Each object is
                // added to the group before it changes, so undo restores it.
                if (!LayoutModified(subSlide) && !UsesDefaultLayout(subSlide, feedbackSlideType))
                {
                    group.Add(subSlide);
                    subSlide.Layout = exTheme.GetDefaultFeedbackLayout(subSlide.Slide.Theme, feedbackSlideType, subSlide.RootSlide.DefaultFeedbackMaster);

                    if (GetSubSlideFeedbackTitleBox(subSlide) is IFeedbackTextBoxShape headerShape)
                    {
                        group.Add(headerShape);
                        headerShape.SlideType = feedbackSlideType;
                    }

                    if (GetSubSlideFeedbackTextBox(subSlide) is IFeedbackTextBoxShape box)
                    {
                        group.Add(box);
                        box.SlideType = feedbackSlideType;
                    }
                }

                // Turns the subslide's existing trigger into a branching type plus target guid,
                // then rebuilds it with UpdateBranchingTrigger. Routing defaults to NextSlide with
                // Guid.Empty, and that default is kept for unlisted actions or subtypes. For
                // example, DisplayScene with ToSlide gives JumpToScene and the trigger's
                // JumpToSceneGuid.
                var trigger = GetSubSlideTrigger(subSlide, false);

                if (trigger != null)
                {
                    ShapeBranchingType routing = ShapeBranchingType.NextSlide;
                    var jump = Guid.Empty;

                    if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.JumpTo)
                    {
                        switch (trigger.Data.ActionSubType)
                        {
                            case ActionSubType.Next:
                                routing = ShapeBranchingType.NextSlide;
                                break;
                            case ActionSubType.Previous:
                                routing = ShapeBranchingType.PreviousSlide;
                                break;
                            case ActionSubType.ToSlide:
                                routing = ShapeBranchingType.JumpToSlide;
                                jump = trigger.Data.JumpToSlideGuid;
                                break;
                        }
                    }
                    else if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.DisplayScene)
                    {
                        switch (trigger.Data.ActionSubType)
                        {
                            case ActionSubType.Next:
                                routing = ShapeBranchingType.NextScene;
                                break;
                            case ActionSubType.Previous:
                                routing = ShapeBranchingType.PreviousScene;
                                break;
                            case ActionSubType.ToSlide:
                                routing = ShapeBranchingType.JumpToScene;
                                jump = trigger.Data.JumpToSceneGuid;
                                break;
                        }
                    }
                    else if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.RunJavaScript)
                    {
                        // JavaScript actions map to Custom and carry no jump target.
                        routing = ShapeBranchingType.Custom;
                    }

                    UpdateBranchingTrigger(subSlide, feedbackSlideType, routing, jump);
                }
            }
        }
    }
}
