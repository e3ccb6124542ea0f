/*
 * Static helpers that edit an interaction's feedback text, audio and branching, and keep the
 * feedback sub-slide in step with the grid cell that shows it. ShowFeedbackForm opens a dialog on
 * a copy of the branching data. When the dialog is accepted, it writes the results back to the
 * cell, to the caller's references and to the scoring data. Then, inside one undo group, it
 * creates, fixes up or trims the sub-slide and picks the cell's right-hand icon.
 * UpdateFeedbackText does the same sub-slide upkeep for text edited in place. Both rely on
 * DeleteSubSlideIfEmpty and pass most slide work on to InteractionBase.
 */
namespace ElbeLia.Forms.FormView.GridListTranslators
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Zaldaren.Design;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Enums;
    using Zaldaren.Model.Text;
    using Zaldaren.Resources;
    using ElbeLia.Shapes;
    using Zaldaren.Windows.Forms;

    internal sealed class FeedbackHelper
    {
        #region Methods

        #region Public

        /// <summary>
        /// branchingData must not be null, since it is read to build the copy. branchingData and
        /// soundFile are passed by reference so the caller sees what the dialog chose. A non-string
        /// cell value reaches the dialog as null.
        /// </summary>
        public static void ShowFeedbackForm(GridListItemValue glivFeedback, IInteractionBaseShape interaction, IFeedbackProvider feedbackProvider, ref IBranchingData branchingData, ref SoundFile soundFile, IScoringData scoringData, ITriggerProvider triggerProvider)
        {
            var feedback = glivFeedback.Value as string;

            // The dialog edits this copy, so the caller's branching data stays untouched until the
            // dialog returns true. The copy is then compared with the original to detect a change.
            IBranchingData branchingDataClone = new ShapeBranchingData
            {
                BranchGuid = branchingData.BranchGuid,
                BranchingType = branchingData.BranchingType,
                Shape = branchingData.Shape
            };

            // Review feedback offers no branching: the dialog gets null, the branching block below
            // is skipped and hasBranching stays false.
            if (feedbackProvider.FeedbackSlideType == FeedbackSlideType.Review)
            {
                branchingDataClone = null;
            }

            var bResult = FeedbackForm.Show(ref feedback, ref soundFile, interaction.Slide as ISlide, ref branchingDataClone, (feedbackProvider.FeedbackSlideType == FeedbackSlideType.ThankYou), feedbackProvider.FeedbackHyperlinks, feedbackProvider.Triggers, new DefaultGridListTextBaseFormat(), triggerProvider);
            // When the dialog reports false, the method returns before the cell text, the
            // branching references, the sub-slide or the icon are changed.
            if (!bResult)
            {
                return;
            }

            // Plain text is taken from the rich text so that formatting-only content counts as
            // empty when deciding whether to trim the sub-slide.
            var plainText = GetPlainText(feedback);

            // if branching type is not to display next slide or activity, don't show right image
            // unless it is a survey interaction, in which case display option does
            // not appear in dialog.
            bool hasBranching = false;

            glivFeedback.Value = feedback;

            if (branchingDataClone != null)
            {
                // Only the type and guid are compared; a different Shape alone does not count as a
                // change to push into the scoring data.
                bool bDataChanged = (branchingData.BranchingType != branchingDataClone.BranchingType) || (branchingData.BranchGuid != branchingDataClone.BranchGuid);

                branchingData = branchingDataClone;
                if (bDataChanged)
                {
                    // Without scoring data, only the caller's reference receives the new
                    // branching.
                    if (scoringData != null)
                    {
                        scoringData.BranchingData.BranchingType = branchingDataClone.BranchingType;
                        scoringData.BranchingData.BranchGuid = branchingDataClone.BranchGuid;
                    }
                }

                // Any branching type other than Unassigned marks the item as branching.
                hasBranching = branchingDataClone.BranchingType != ShapeBranchingType.Unassigned;

                if (feedbackProvider.FeedbackSlideType == FeedbackSlideType.ThankYou)
                {
                    // For thank-you feedback, branching to a slide with an empty guid does not
                    // count. For example, Slide with Guid.Empty gives false, Slide with a set guid
                    // gives true, and any other type gives true.
                    hasBranching = branchingDataClone.BranchingType != ShapeBranchingType.Slide || branchingDataClone.BranchGuid != Guid.Empty;
                }
            }

            // All sub-slide edits below sit in one undo group, so a single undo reverts them
            // together.
            using (var group = interaction.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.EditFeedBack))
            {
                // The sub-slide is looked up without creating it. One is created only when there
                // is audio or branching to hold; text alone does not create it here.
                ISubSlide subSlide = feedbackProvider.GetFeedbackSubSlide(false);

                if ((subSlide == null) && (((soundFile != null && soundFile.HasAudio) || (hasBranching))))
                {
                    subSlide = feedbackProvider.GetFeedbackSubSlide(true);
                }

                //
                // Update Audio
                //
                if (soundFile != null && soundFile.AudioChanged)
                {
                    UpdateSubSlideSound(subSlide, soundFile);
                }

                // The sub-slide is registered with the undo group only when it exists.
                if (subSlide != null)
                {
                    group.Add(subSlide);
                }

                // Retrieve properties for fixup and deletion of empty subslides

                var feedbackSlideType = feedbackProvider.FeedbackSlideType;
                var feedbackTextType = feedbackProvider.FeedbackTextType;

                // Update any images, remove any empty triggers, update branching
                InteractionBase.FixUpSubslide(subSlide, feedback, feedbackSlideType, branchingData.BranchingType, branchingData.BranchGuid, feedbackProvider.FeedbackHyperlinks, feedbackProvider.Triggers, interaction);

                // Empty plain text starts the empty check, which still keeps the sub-slide if it
                // carries branching or audio.
                if (subSlide != null && String.IsNullOrEmpty(plainText))
                {
                    DeleteSubSlideIfEmpty(subSlide, interaction, feedbackTextType);
                }

                // Icon choice: audio and branching gives the combined icon, audio alone the audio
                // icon, branching alone the branching icon, and neither clears the icon.
                if (soundFile != null && soundFile.HasAudio && hasBranching)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.BranchingWithAudio);
                }
                else if (soundFile != null && soundFile.HasAudio)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.Audio16x16);
                }
                else if (hasBranching)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.Branching);
                }
                else
                {
                    glivFeedback.RightImage = null;
                }
            }
        }

        /// <summary>
        /// Applies text already edited in the grid cell, with no dialog, using the caller's current
        /// branching data for the fix-up.
        /// </summary>
        public static void UpdateFeedbackText(GridListItemValue glivFeedback, IInteractionBaseShape interaction, IFeedbackProvider feedbackProvider, ref IBranchingData branchingData)
        {
            var subSlide = feedbackProvider.GetFeedbackSubSlide(false);

            string feedback = glivFeedback.Value as string;
            var plainText = GetPlainText(feedback);

            using (var group = interaction.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.Feedback))
            {
                // Non-empty text is written into the existing sub-slide, or into one created for
                // it, and then fixed up.
                if (plainText.Length > 0)
                {
                    if (subSlide != null)
                    {
                        SetFeedbackText(subSlide, feedback);
                        InteractionBase.FixUpSubslide(subSlide, feedback, feedbackProvider.FeedbackSlideType, branchingData.BranchingType, branchingData.BranchGuid, feedbackProvider.FeedbackHyperlinks, feedbackProvider.Triggers, interaction);
                    }
                    else
                    {
                        // If creating the sub-slide still yields null, the text is not stored
                        // anywhere.
                        subSlide = feedbackProvider.GetFeedbackSubSlide(true);
                        if (subSlide != null)
                        {
                            FeedbackHelper.SetFeedbackText(subSlide, feedback);
                            InteractionBase.FixUpSubslide(subSlide, feedback, feedbackProvider.FeedbackSlideType, branchingData.BranchingType, branchingData.BranchGuid, feedbackProvider.FeedbackHyperlinks, feedbackProvider.Triggers, interaction);
                        }
                    }
                }
                else
                {
                    // With empty text and no sub-slide found, Correct feedback falls back to the
                    // interaction's own correct-feedback sub-slide so its flag can still be
                    // cleared.
                    InteractionFeedbackTextType subSlideType = feedbackProvider.FeedbackTextType;
                    if ((subSlide == null) && (subSlideType == InteractionFeedbackTextType.Correct))
                    {
                        subSlide = interaction.CorrectFeedbackSubslide;
                    }

                    if (subSlide != null)
                    {
                        InteractionBase.FixUpSubslide(subSlide, feedback, feedbackProvider.FeedbackSlideType, branchingData.BranchingType, branchingData.BranchGuid, feedbackProvider.FeedbackHyperlinks, feedbackProvider.Triggers, interaction);

                        if (String.IsNullOrEmpty(plainText))
                        {
                            DeleteSubSlideIfEmpty(subSlide, interaction, subSlideType);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the sub-slide has no feedback text box.
        /// </summary>
        public static void SetFeedbackText(ISubSlide subslide, string text)
        {
            var textBox = GetSubSlideTextBox(subslide);

            if (textBox != null)
            {
                textBox.Text = text;
            }
        }

        #endregion

        #region Internal

        #region Methods

        internal static ITextBox GetSubSlideTextBox(ISubSlide subSlide)
        {
            return InteractionBase.GetSubSlideFeedbackTextBox(subSlide);
        }

        #endregion

        /// <summary>
        /// Does nothing when the sub-slide still has branching or audio. For by-choice feedback it
        /// acts on choices, review and the single wrong-choice sub-slide; otherwise it only turns
        /// off the interaction-level show flag for the item type.
        /// </summary>
        public static void DeleteSubSlideIfEmpty(ISubSlide ss, IInteractionBaseShape interaction, InteractionFeedbackTextType itemType)
        {
            // HasBranching needs the slide type, so the text type is mapped to it first.
            var feedbackSlideType = InteractionFeedbackItemTranslator.GetFeedbackSlideType(itemType);

            var bHasBranching = HasBranching(ss, feedbackSlideType);

            var bHasAudio = HasAudio(ss);

            if (!bHasBranching && !bHasAudio)
            {
                // for InteractionBase feedback text, we don't delete the intended subslide (correct, incorrect etc), but rather just
                // turn off the showfeedback flag 
                if (interaction.FeedbackType == InteractionFeedbackType.ByChoice)
                {
                    // Only the first choice whose feedback guid matches this sub-slide is switched
                    // off; the loop stops there.
                    foreach (var choice in interaction.Choices)
                    {
                        var scoringData = choice.GetScoringDataInstance();

                        if (scoringData.FeedbackGuid == ss.Guid)
                        {
                            scoringData.ShowFeedback = false;

                            // remove any unshown choice subslides
                            interaction.RemoveUnshownChoiceSubslides();
                            break;
                        }
                    }

                    if (itemType == InteractionFeedbackTextType.Review)
                    {
                        interaction.ShowInteractionReviewFeedback = false;
                    }
                    else if (itemType == InteractionFeedbackTextType.Incorrect)
                    {
                        // Incorrect feedback is removed from the root slide only when this
                        // sub-slide is the shared single wrong-choice sub-slide.
                        if (interaction.GetSingleWrongChoiceSubslide() == ss)
                        {
                            interaction.Slide.RootSlide.SubSlides.Remove(ss);
                        }
                    }
                }
                else
                {
                    // Here the sub-slide itself is kept and only the matching show flag is
                    // cleared. Item types not listed change nothing.
                    if (itemType == InteractionFeedbackTextType.Correct)
                    {
                        interaction.ShowInteractionCorrectFeedback = false;
                    }
                    else if (itemType == InteractionFeedbackTextType.Incorrect)
                    {
                        interaction.ShowInteractionIncorrectFeedback = false;
                    }
                    else if (itemType == InteractionFeedbackTextType.Review)
                    {
                        interaction.ShowInteractionReviewFeedback = false;
                    }
                    else if (itemType == InteractionFeedbackTextType.Survey)
                    {
                        interaction.ShowInteractionThankYouFeedback = false;
                    }
                    else if (itemType == InteractionFeedbackTextType.TryAgain)
                    {
                        interaction.ShowInteractionTryAgainFeedback = false;
                    }
                }
            }
        }

        #endregion

        #region Private

        #region Methods

        internal static Boolean HasBranching(ISubSlide ss, FeedbackSlideType slideType)
        {
            return InteractionBase.HasBranching(ss, slideType);
        }

        /// <summary>
        /// True when any shape on the sub-slide is a sound.
        /// </summary>
        private static Boolean HasAudio(ISubSlide ss)
        {
            return GetSubSlideSound(ss) != null;
        }

        private static void UpdateSubSlideSound(ISubSlide ss, SoundFile audioFile)
        {
            InteractionBase.UpdateSubSlideSound(ss, audioFile);
        }

        /// <summary>
        /// Returns the first shape that is an ISound, or null for a null sub-slide or one without
        /// sound.
        /// </summary>
        internal static ISound GetSubSlideSound(ISubSlide subSlide)
        {
            ISound sound = null;
            if (subSlide != null)
            {
                foreach (var shape in subSlide.Shapes)
                {
                    sound = shape as ISound;
                    if (sound != null)
                    {
                        break;
                    }
                }
            }
            return sound;
        }

        #endregion
        #endregion

        /// <summary>
        /// Strips rich-text formatting through the text editor. Callers use the result to test
        /// whether feedback is empty.
        /// </summary>
        public static String GetPlainText(String rtf)
        {
            return TextEditor.GetPlainText(rtf);
        }

        #endregion
    }
}
