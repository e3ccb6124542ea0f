/*
 * Builds player objects for an interaction shape at publish time. GetCheckAnsweredAction puts an
 * if-then tree into a per-interaction action group on the slide and returns an action that runs
 * that group by name. The tree tests the interaction's Status and AttemptCount and, for quizzes,
 * whether any quiz is complete, to decide when AnsweredModeActGroup runs. SetSelectTextEmf lays
 * out the prompt text of a droplist, and AddChild puts published child objects into this
 * interaction's shuffle group. UniqueKey is the shared seed for the action group name, the step
 * variable names and the review ids, so names built in one place match references built in
 * another.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape, INotifyCheckedChanged where TModel : InteractionBaseShapeModel, new()
    {
        #region Methods

        #region Publish

        /// <summary>
        /// Returns a <c>bwAction</c> that executes this interaction's check-answered action group,
        /// adding the group to the slide when it is not there yet.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="slide"></param>
        /// <param name="currentQuestionBankSlide"></param>
        /// <returns></returns>
        private bwAction GetCheckAnsweredAction(IPlayerService service, bwSlide slide, IQuestionBankSlide currentQuestionBankSlide = null)
        {
            // The name is both the lookup key and the target of the returned action, e.g.
            // UniqueKey "q7" gives "q7_CheckAnswered", so both must be built the same way.
            var actGrpMasterName = UniqueKey + "_CheckAnswered";

            // use the existing action group if it was already added
            bwActionGroup actGrpMaster = null;

            // Linear scan by exact name; the first group with a matching name is reused.
            foreach (var actionGroup in slide.ActionGroups)
            {
                if (actionGroup.Name == actGrpMasterName)
                {
                    actGrpMaster = actionGroup;
                    break;
                }
            }

            // A missing group is created and added to the slide under the same name, so a later
            // call finds it and does not add a duplicate.
            var targetActGrp = actGrpMaster ?? slide.AddActionGroup(actGrpMasterName);

            // Actions are added when the group is new, and every time a question bank slide is
            // passed, even if the group already exists; with a reused group the new if-then is
            // appended after the existing actions.
            if (actGrpMaster == null || currentQuestionBankSlide != null)
            {
                // Top-level check: when its condition holds, AnsweredModeActGroup is executed.
                var actAnsweredMode = new bwActIfThen();

                // Use different logic when executing as a survey question.
                if (IsSurvey)
                {
                    // Survey questions switch to answered mode once AttemptCount is greater than
                    // 1; this branch adds no else action, so status is not checked.
                    actAnsweredMode.Condition.Statement = new bwCompare(
                        eCompareOp.gt,
                        PlayerUtils.BuildPath(InteractionID, "AttemptCount"),
                        eValueType.num, "1",
                        eValueType.str
                    );

                    actAnsweredMode.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                }
                else
                {
                    // For a quiz the condition is an OR: the interaction is correct, or one of its
                    // quizzes reports QuizComplete as true.
                    if (IsPublishingQuiz(service))
                    {
                        // Compares are added to this group one by one; with no quizzes it holds
                        // only the Status check.
                        var comparisonGroup = new bwOr();

                        comparisonGroup.AddCompare(eCompareOp.eq,
                            PlayerUtils.BuildPath(InteractionID, "Status"),
                            eValueType.num, "correct",
                            eValueType.str);

                        // A question bank question published for a specific question bank slide
                        // also requires the parent's Id to equal that slide's UniqueKey. The OR
                        // test then only counts while the interaction is shown inside that slide.
                        if (IsQuestionBankQuestion && currentQuestionBankSlide != null)
                        {
                            var inSceneStatement = new bwAnd();

                            inSceneStatement.Statements.Add(new bwCompare(
                                eCompareOp.eq,
                                PlayerUtils.BuildPath(
                                    "_parent", "Id"),
                                eValueType.num,
                                currentQuestionBankSlide.UniqueKey, eValueType.str)); ;

                            // Quizzes are taken from the question bank slide, not from the
                            // interaction itself.
                            foreach (var quiz in GetQuizzesForPublishFromQuestionBankSlide(currentQuestionBankSlide))
                            {
                                comparisonGroup.AddCompare(
                                   eCompareOp.eq,
                                   PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"),
                                   eValueType.num, BridgeWaterValueHelper.GetBooleanString(true),
                                   eValueType.var);
                            }

                            // The OR group becomes the second term of the AND, giving (parent is
                            // this slide) AND (correct OR any quiz complete).
                            inSceneStatement.Statements.Add(comparisonGroup);

                            actAnsweredMode.Condition.Statement = inSceneStatement;
                        }
                        else
                        {
                            // Without a question bank slide, the interaction's own publish quizzes
                            // feed the OR directly.
                            foreach (var quiz in GetQuizzesForPublish())
                            {
                                comparisonGroup.AddCompare(
                                   eCompareOp.eq,
                                   PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"),
                                   eValueType.num, BridgeWaterValueHelper.GetBooleanString(true),
                                   eValueType.var);
                            }

                            actAnsweredMode.Condition.Statement = comparisonGroup;
                        }
                    }
                    else
                    {
                        // Outside a quiz, only a Status of "correct" triggers answered mode right
                        // away.
                        actAnsweredMode.Condition.Statement = new bwCompare(
                            eCompareOp.eq,
                            PlayerUtils.BuildPath(InteractionID, "Status"),
                            eValueType.num, "correct",
                            eValueType.str);
                    }

                    // Used by both the quiz and non-quiz paths; the survey branch added its own
                    // Then action above.
                    actAnsweredMode.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));

                    // Else branch: an incorrect answer leads to the attempt-limit check below.
                    var actCheckAnswered = new bwActIfThen();
                    actCheckAnswered.Condition.Statement = new bwCompare(
                        eCompareOp.eq,
                        PlayerUtils.BuildPath(InteractionID, "Status"),
                        eValueType.num, "incorrect",
                        eValueType.str);

                    var actCheckAnchored = new bwActIfThen();
                    // Attempts is cast to int and written as text, e.g. 3 gives "3". AttemptCount
                    // must then be greater than 3 before answered mode runs.
                    var selectedAttempts = ((int)Attempts).ToString();
                    actCheckAnchored.Condition.Statement = new bwCompare(
                        eCompareOp.gt,
                        PlayerUtils.BuildPath(InteractionID, "AttemptCount"),
                        eValueType.num, selectedAttempts,
                        eValueType.str
                    );

                    actCheckAnchored.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                    // Nesting makes the attempt limit apply only when Status is "incorrect".
                    actCheckAnswered.AddThenAction(actCheckAnchored);
                    actAnsweredMode.AddElseAction(actCheckAnswered);
                }

                // The whole tree is appended to the group that was found or created above.
                targetActGrp.AddAction(actAnsweredMode);
            }

            // A new execute action refers to the group by name rather than by object, so the
            // caller can place it anywhere on the slide.
            return new bwActExeActionGroup(actGrpMasterName);
        }

        /// <summary>
        /// Looks up the next slide trigger in the Next button action group of the slide.
        /// </summary>
        /// <param name="slide"></param>
        private void PublishInteractionCantSkip(bwSlide slide)
        {

            // If the slide has no group with this name, the method does nothing.
            var actionGroup = TriggerPublish.FindActionGroup(slide, "ActGrpOnNextButtonClick");

            if (actionGroup != null)
            {
                bwAction actTriggerNextSlide = null;

                // Only the first next-slide trigger in the group is taken.
                foreach (var action in actionGroup.Actions.Actions)
                {
                    if (action is bwActTriggerNextSlide)
                    {
                        actTriggerNextSlide = action;
                        break;
                    }
                }

                if (actTriggerNextSlide == null)
                {
                    actTriggerNextSlide = new bwActTriggerNextSlide();
                }

            }
        }
        /// <summary>
        /// Adds the prompt text shown in a dropdown choice control before an item is selected.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="textBaseFormat"></param>
        /// <param name="slideSize"></param>
        /// <param name="droplist"></param>
        /// <param name="rtftext"></param>
        /// <param name="rightToLeft">Adjusts alignment.</param>
        public static void SetSelectTextEmf(IPlayerService service, ITextBaseFormat textBaseFormat,SizeF slideSize, bwObjDroplist droplist, string rtftext, bool rightToLeft)
        {
            // The known prompt string is both the visible text and the AltText stored on the
            // droplist data.
            var selectTextEMF = ProjectProvider.Current.PlayerData.GetKnownString(KnownPlayerString.SelectTextEMF);
            // The same generated name is passed as both name and id to AddText, e.g. droplist id
            // "d5" gives "txt2_d5".
            var textPlayerObjName = "txt2_" + droplist.Id;
            // Player knows this text as a smart text
            droplist.Data.TextData.Type = TextType.SmartText;
            // set default layout
            // while width stays, height will be calculated
            var layoutDefault = new Rectangle(4, 1, droplist.Width, droplist.Height);

            // hard coded extra offset for RTL droplist control
            if (rightToLeft)
                layoutDefault.Width -= bwMargins.MATCH_DROP_MARGIN_RIGHT + bwMargins.DROPLIST_MARGIN_RIGHT;

            // Remember variable name
            droplist.Data.TextData.AltText = selectTextEMF;

            // The provider starts with empty bounds; its real bounds are only set at the end,
            // after the text height is measured. The using block disposes it after AddText.
            using (var doc = TextPane.CreateTextProvider(textBaseFormat, Rectangle.Empty, rtftext, VerticalAlign.Top, TextAutofit.None))
            {

                // Scaling follows the slide size and the project's font-scaling setting, so
                // measurement matches the published size.
                doc.Document.Scale = FontScaler.DocumentScale(slideSize, ProjectProvider.Current.UseNewFontScaling);
                // Selecting everything makes the assignment below replace all of the incoming RTF
                // with the prompt string while keeping its formatting.
                doc.SelectAll();

                var selection = doc.Document.Selection;
                // Makes sure that the name in the text.
                selection.Text = selectTextEMF;
                // Reset the fonts alignment of the text.
                selection.Paragraph.Alignment = TextAlign.Center;
                // Any list formatting from the source RTF is removed so no bullet or number shows
                // before the prompt.
                selection.Paragraph.ListType = ListType.None;
                selection.Paragraph.RightToLeft = rightToLeft;

                // Fixes vertical position delta within the droplist control.
                var regularFont = selection.Font.GetFont();
                // If no font is found, the layout keeps Y = 1 and the full control height, and
                // VAlign is left unchanged.
                if (regularFont != null)
                {
                    var size = TextRenderer.MeasureText(selectTextEMF, regularFont);
                    // Centers the text vertically with integer math, e.g. control height 30 and
                    // text height 16 give Y = 7 and height 16. A text taller than the control
                    // gives a negative Y.
                    layoutDefault.Y = (layoutDefault.Height - size.Height) / 2;
                    layoutDefault.Height = size.Height;

                    // Make sure the text is center aligned
                    droplist.Data.TextData.VAlign = eVAlign.center;

                    // The font from GetFont is disposed here once measurement is done.
                    regularFont.Dispose();
                }

                // Bounds must be set before AddText, because the player text is created from the
                // provider's current layout.
                doc.LayoutBounds = layoutDefault;

                // Player Creates
                service.AddText(doc, textPlayerObjName, textPlayerObjName, droplist.Data.TextData);
            }
        }

        /// <summary>
        /// Player variable names are built per interaction, e.g. UniqueKey "q7" gives
        /// "IntStepCount_q7". This keeps several interactions on a slide from sharing counters.
        /// </summary>
        public string StepsCountVariable
        {
            get { return string.Format("IntStepCount_{0}", UniqueKey); }
        }

        public string SelectedStepIndexVariable
        {
            get { return string.Format("IntSelectedStepIndex_{0}", UniqueKey); }
        }

        public string NextLinearStepIndexVariable
        {
            get { return string.Format("IntLinearNextStepIndex_{0}", UniqueKey); }
        }

        /// <summary>
        /// Used to publish media for an interaction option
        /// </summary>
        /// <param name="service"></param>
        /// <param name="slideObj"></param>
        /// <param name="stageObj"></param>
        /// <param name="choiceId"></param>
        public virtual void PublishExtraChildStageObjectData(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj, string choiceId)
        {

        }

        /// <summary>
        /// Returns a shuffle group that has a tag that contains this object.  If the object is not contained then returns null.
        /// </summary>
        /// <returns></returns>
        protected bwShuffleGroup GetShuffleGroup(bwStageObject stageObj)
        {
            // Only stage objects that implement bwIObjectList can hold a shuffle group. Each level
            // of the object list is null-checked, so any missing level returns null.
            var playerContainer = stageObj as bwIObjectList;
            if (playerContainer != null)
            {
                if (playerContainer.Objects != null)
                {
                    if (playerContainer.Objects.Objects != null)
                    {
                        // Returns the first child that is a shuffle group whose Tag is this
                        // interaction; groups tagged by other interactions are ignored.
                        return playerContainer.Objects.Objects.Find(
                            stageobj => stageobj is bwShuffleGroup && stageobj.Tag == this) as bwShuffleGroup;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Publish Common

        #region Review

        string CorrectReviewId => UniqueKey + "_CorrectReview";

        string IncorrectReviewId => UniqueKey + "_IncorrectReview";

        #endregion

        #region Event Handlers

        public override void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
        {
            // Subclasses first get the chance to publish media for the option, using a choice id
            // derived from the stage object's id.
            this.PublishExtraChildStageObjectData(service, slideObj, stageObj, ChoiceIdFromId(stageObj.Id));

            // Finds this interaction's own container on the slide; children go into its shuffle
            // group if it has one, so they are shuffled with their siblings.
            var stage = this.GetPlayerContainer.GetChild(slideObj, this);
            if (stage != null)
            {
                var shuffleGroup = this.GetShuffleGroup(stage);
                if (shuffleGroup != null)
                {
                    shuffleGroup.AddObject(stageObj);
                }
            }
        }

        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            // Base remapping runs first. Then at most one property is updated, because the else-if
            // chain stops at the first property whose stored GUID matches the old one.
            base.UpdateGuids(e);
            if (e.OldGuid == Model.Properties.MediaGuid)
            {
                Model.Properties.MediaGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.TitleBoxGuid)
            {
                Model.Properties.TitleBoxGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.CorrectFeedbackGuid)
            {
                Model.Properties.CorrectFeedbackGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.IncorrectFeedbackGuid)
            {
                Model.Properties.IncorrectFeedbackGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.ThankYouFeedbackGuid)
            {
                Model.Properties.ThankYouFeedbackGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.TryAgainFeedbackGuid)
            {
                Model.Properties.TryAgainFeedbackGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.ResultsFeedbackGuid)
            {
                Model.Properties.ResultsFeedbackGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.PreviousButtonGuid)
            {
                Model.Properties.PreviousButtonGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.NextButtonGuid)
            {
                Model.Properties.NextButtonGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.SoundGuid)
            {
                Model.Properties.SoundGuid = e.NewGuid;
            }
            else if (e.OldGuid == Model.Properties.ReviewFeedbackGuid)
            {
                Model.Properties.ReviewFeedbackGuid = e.NewGuid;
            }
            else if (e.NewGuid == Guid)
            {
                // This only applies to copy/paste a whole interaction.
                //
                // Updates the interactionId.
                //
                // This only applies when copy/paste or cut/paste, because modifications are being made to the [xml]
                // shape data, not calling the AddShapeCommand.
                Model.Properties.InteractionId = Guid.NewGuid();
                interactionId = null; // Used to for exit interaction validation.
                
            }
            
        }

        /// <inheritdoc /> 
        public void CheckedChanged(ICheckedButton button)
        {
            // Any change in a checked button's state rebuilds the choice sub-slides.
            UpdateChoiceSubSlides();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization restore is left wholly to the base class.
        /// </summary>
        protected InteractionBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // After the base class restores state, NotifyChange signals the change.
            NotifyChange();
        }

        #endregion

        #endregion

        #region InteractionMode

        #region Methods
        /// <summary>
        /// A null project is skipped. Submit triggers are created only when the project's version
        /// text contains one of the two build markers, and Contains matches them as substrings.
        /// </summary>
        private void UpgradeProject(IProject project)
        {
            if (project != null)
            {
                if (project.ProjectFile.Properties.Version.Contains("1.0.1107") || project.ProjectFile.Properties.Version.Contains("1.0.1108"))
                {
                    CreateSubmitTriggers();
                }
            }
        }
        #endregion
        #endregion

        #endregion

    }
}
