/*
 * Reads an interaction's settings back from legacy serialized entries and defines setters that
 * keep sub-slides and choice scoring data in step with the interaction's feedback, scoring and
 * attempt settings. During loading, each entry goes through LegacySetObjectData, which tries the
 * base class first and then matches the entry against one key after another. Once deserialization
 * completes, the project passed in as the sender is upgraded. The setters change the model first
 * and then rebuild or remove sub-slides based on the old and new values.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Triggers;
using ElbeLia.Shapes;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Publish;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Simple.Buttons;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Bridgewater;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape,
        INotifyCheckedChanged, INotifySlidePasted where TModel : InteractionBaseShapeModel, new()
    {

        public static readonly string QuestionLayoutName = "Question";
        public static readonly string QuestionWithMediaLayoutName = "Question with Media";
        public static readonly string ParentInteractionTypeKey = "ParentInteractionType";
        private delegate void StageHandler();


        #region Serialization
        /// <summary>
        /// Keys as they appear in stored data, matched exactly, including the mixed case of
        /// InteractionIdGuid. Renaming any value would stop existing stored entries from being read
        /// into their property.
        /// </summary>
        private static class SerializationConstants
        {
            public const string FeedbackType = "feedbacktype";
            public const string ScoreType = "scoretype";
            public const string BranchType = "branchtype";
            public const string Attempts = "attempts";
            public const string PlaybackType = "playbacktype";
            public const string SubmissionType = "submissiontype";
            public const string CorrectPoints = "correctpoints";
            public const string IncorrectPoints = "incorrectpoints";
            public const string CorrectFeedbackGuid = "correctfeedbackguid";
            public const string IncorrectFeedbackGuid = "incorrectfeedbackguid";
            public const string ThankYouFeedbackGuid = "thankyoufeedbackguid";
            public const string TryAgainFeedbackGuid = "tryagainfeedbackguid";
            public const string ShowInteractionCorrectFeedback = "showinteractioncorrectfeedback";
            public const string ShowInteractionIncorrectFeedback = "showinteractionincorrectfeedback";
            public const string ShowInteractionTryAgainFeedback = "showinteractiontryagainfeedback";
            public const string Shuffle = "shuffle";
            public const string UserMaySkip = "usermayskip";
            public const string DefaultFeedback = "defaultfeedback";
            public const string ResultsFeedbackGuid = "resultsfeedbackguid";
            public const string InteractionIdGuid = "interactionIdGuid";
            public const string MaxChoices = "maxchoices";
            public const string TitleBoxGuid = "titleboxguid";
            public const string PrevButtonGuid = "prevbuttonguid";
            public const string NextButtonGuid = "nextbuttonguid";
            public const string ShowStartTip = "showstarttip";
            public const string StartTipText = "starttiptext";
            public const string SoundGuid = "soundguid";
            public const string MediaGuid = "mediaguid";
            public const string ReviewFeedbackGuid = "reviewfeedbackguid";
            public const string ExcludeFromQuizIds = "excludefromquizids";
            public const string ShortCutKeys = "shortcutkeys";
        }

        /// <summary>
        /// Handles one entry per call and returns true as soon as some check claims it, so later
        /// checks are skipped. Base-class keys are tried first and win over any key defined here.
        /// Returning false tells the caller the entry was not recognised at this level.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            // The first six keys and ShortCutKeys use the overload without the converter c. The
            // rest pass c along with the entry.
            if (Serialization.GetSimpleValue(entry, SerializationConstants.FeedbackType, Model.Properties.FeedbackType))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, SerializationConstants.ScoreType, Model.Properties.ScoreType))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, SerializationConstants.BranchType, Model.Properties.BranchType))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, SerializationConstants.Attempts, Model.Properties.Attempts))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, SerializationConstants.PlaybackType, Model.Properties.PlaybackType))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, SerializationConstants.SubmissionType, Model.Properties.SubmissionType))
            {
                return true;
            }
            // From here to ReviewFeedbackGuid, each key targets a different model property. The
            // order only matters if two keys could match the same entry.
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.CorrectPoints, Model.Properties.CorrectPoints))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.IncorrectPoints, Model.Properties.IncorrectPoints))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.CorrectFeedbackGuid, Model.Properties.CorrectFeedbackGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.IncorrectFeedbackGuid, Model.Properties.IncorrectFeedbackGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ThankYouFeedbackGuid, Model.Properties.ThankYouFeedbackGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.TryAgainFeedbackGuid, Model.Properties.TryAgainFeedbackGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowInteractionCorrectFeedback, Model.Properties.ShowCorrectFeedback))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowInteractionIncorrectFeedback, Model.Properties.ShowIncorrectFeedback))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowInteractionTryAgainFeedback, Model.Properties.ShowTryAgainFeedback))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.Shuffle, Model.Properties.Shuffle))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.UserMaySkip, Model.Properties.UserMaySkip))
            {
                return true;
            }
            // The stored key is named defaultfeedback, but it fills ShowDefaultFeedback, so the
            // key and property names differ.
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.DefaultFeedback, Model.Properties.ShowDefaultFeedback))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ResultsFeedbackGuid, Model.Properties.ResultsFeedbackGuid))
            {
                return true;
            }
            // The InteractionIdGuid key fills the InteractionId property, not a property named
            // after the key.
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.InteractionIdGuid, Model.Properties.InteractionId))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.MaxChoices, Model.Properties.MaxChoices))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.TitleBoxGuid, Model.Properties.TitleBoxGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.PrevButtonGuid, Model.Properties.PreviousButtonGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.NextButtonGuid, Model.Properties.NextButtonGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowStartTip, Model.Properties.ShowStartTip))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.StartTipText, Model.Properties.StartTipText))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.SoundGuid, Model.Properties.SoundGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.MediaGuid, Model.Properties.MediaGuid))
            {
                return true;
            }
            if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ReviewFeedbackGuid, Model.Properties.ReviewFeedbackGuid))
            {
                return true;
            }
            object o;
            // A null result means the entry is not this key. The assignment inside the condition
            // keeps the value so it is fetched only once.
            if ((o = Serialization.GetValue(entry, SerializationConstants.ExcludeFromQuizIds)) != null)
            {
                // The stored value must be a List<string> whose items the Guid constructor can
                // parse. A malformed string throws during loading instead of being skipped. The
                // result replaces the whole list on the model; it is not merged.
                Model.Properties.ExcludeFromQuizIds = ((List<string>)o).Select(guidString => new Guid(guidString)).ToList();
                return true;
            }

            // This is the last check. Any entry not matched by the base class or by any key above
            // falls through to false.
            if (Serialization.GetSimpleValue(entry, SerializationConstants.ShortCutKeys, Model.Properties.ShortcutKeys))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// The base completion runs before the upgrade, so the upgrade sees a fully restored base
        /// state. If the sender is not an IProject, the as-cast passes null to UpgradeProject.
        /// </summary>
        public override void OnDeserializationComplete(object sender)
        {
            base.OnDeserializationComplete(sender);
            UpgradeProject(sender as IProject);
        }
        #endregion


        #region Props
        /// <summary>
        /// Setting any feedback type also clears ShowDefaultFeedback. The default-feedback option
        /// therefore has to be turned on again after every change of type.
        /// </summary>
        private void SetFeedbackTypeValue(InteractionFeedbackType value)
        {
            Model.Properties.FeedbackType = value;
            Model.Properties.ShowDefaultFeedback = false;

            // Choice-level feedback is only kept for Global. For example, switching from Global to
            // another type turns off ShowFeedback on every choice that has scoring data. Switching
            // to Global leaves those flags as they are.
            if (Model.Properties.FeedbackType.Value != InteractionFeedbackType.Global)
            {
                // Choices without scoring data are filtered out first, because only choices with
                // scoring data provide a scoring-data instance to change.
                foreach (IScoringDataProvider choice in Choices.Where(choice => choice.HasScoringData))
                {
                    choice.GetScoringDataInstance().ShowFeedback = false;
                }
            }

            // Runs last so the sub-slides are rebuilt from the new feedback type and the cleared
            // flags.
            UpdateSubSlides();
        }

        private InteractionFeedbackType GetFeedbackTypeValue()
        {
            return Model.Properties.FeedbackType.Value;
        }

        private void SetScoreTypeValue(InteractionScoreType value)
        {
            // Computed before the assignment, because the old value is lost afterwards. The flag
            // is true whenever Manually is involved on either side. For example, changing Manually
            // to any type, or any type to Manually, sets it. Changing between two non-manual types
            // leaves it false.
            var old = Model.Properties.ScoreType.Value == InteractionScoreType.Manually || value == InteractionScoreType.Manually;
            Model.Properties.ScoreType = value;
            if (old)
            {
                // When Manually is involved, the existing interaction sub-slides are removed
                // before UpdateSubSlides builds the new set. Default feedback is switched off
                // along the way.
                RemoveInteractionSubSlides();
                Model.Properties.ShowDefaultFeedback = false;
                UpdateSubSlides();   
            }

            // These steps run for every score-type change, whether or not the sub-slides were
            // rebuilt. The model is marked dirty and listeners are notified only after the
            // sub-slides and score are updated.
            UpdateScoreAfterScoreTypeChange();
            MakeDirty();
            NotifyChange();
        }

        private InteractionScoreType GetScoreTypeValue()
        {
            return Model.Properties.ScoreType.Value;
        }

        private void SetAttemptsValue(InteractionAttempts value)
        {
            // The old value is captured before the assignment, because the branch below depends on
            // what the attempts setting was.
            var oldAttempts = Model.Properties.Attempts.Value;
            Model.Properties.Attempts = value;

            // Moving away from One calls CreateInteractionSubSlides; for example, One to Two adds
            // the sub-slides that a single attempt did not need. The old value alone decides this
            // branch, so One to One takes it too.
            if (oldAttempts == InteractionAttempts.One)
            {
                CreateInteractionSubSlides();
            }
            else if (value == InteractionAttempts.One && TryAgainFeedbackSubslide != null)
            {
                RemoveSubSlide(TryAgainFeedbackSubslide,
                    removeScorableObject: true);
            }

            // Runs for every change of attempts, after the interaction-level sub-slides are
            // settled, so the choice sub-slides match the new attempts value.
            UpdateChoiceSubSlides();

            MakeDirty();
            NotifyChange();
        }

        /// <summary>
        /// Reads the stored attempts value only. Unlike the setter, it does not touch any
        /// sub-slides.
        /// </summary>
        private InteractionAttempts GetAttemptsValue()
        {
            return Model.Properties.Attempts.Value;
        }
        #endregion
    }
}
