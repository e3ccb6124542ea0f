using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Text.Forms;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Simple.Buttons;

namespace ElbeLia.Shapes
{
    /// <summary>
    /// The members the other parts call that no part of this generation wrote: the feedback
    /// button of a layer, the review overlays, the answered check, the droplist prompt text and
    /// the shuffle group lookup (as the model generation does them).
    /// </summary>
    public abstract partial class InteractionBase
    {
        /// <summary>
        /// Player ids of the two review overlays; review mode shows one of them by the
        /// question's status.
        /// </summary>
        private string CorrectReviewId => UniqueKey + "_CorrectReview";

        private string IncorrectReviewId => UniqueKey + "_IncorrectReview";

        /// <summary>
        /// Adds the layer's feedback button of the given kind, then makes sure the layer closes
        /// itself (on its end and on the button's click).
        /// </summary>
        public static void CreateButton(ISlideBase slide, FeedBackButtons feedbackButton, Guid resultsfeedbackguid, FeedbackSlideType feedbacktype)
        {
            ShapeFactory.Create<FeedBackButtonShape>(shape => shape.Initialize(slide, feedbackButton));
            EnsureCloseSubslideTrigger(slide);
        }

        /// <summary>
        /// Adds an empty overlay over the interaction, with the correct or the incorrect review
        /// id. It starts hidden; review mode shows it.
        /// </summary>
        private void CreateReviewOverlay(IPlayerService service, bwSlideBase slideBase, bool correct)
        {
            var id = correct ? CorrectReviewId : IncorrectReviewId;
            var bounds = Location;
            var overlay = new bwVectorShape(id, (int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height, 0)
            {
                FriendlyName = correct ? "CorrectReview" : "IncorrectReview"
            };
            slideBase.AddObject(overlay);
            slideBase.Timeline.AddAction(0, new bwActHide(id, eValueType.str));
        }

        /// <summary>
        /// The action that puts the question into answered mode when it was answered: a survey
        /// after its first attempt; a graded question when it is correct, its quiz is complete, or
        /// its attempts are used up. The actions are kept in one group on the slide, which the
        /// returned action runs.
        /// </summary>
        private bwAction GetCheckAnsweredAction(IPlayerService service, bwSlide slide, IQuestionBankSlide currentQuestionBankSlide = null)
        {
            var actGrpMasterName = UniqueKey + "_CheckAnswered";

            bwActionGroup actGrpMaster = null;
            foreach (var actionGroup in slide.ActionGroups)
            {
                if (actionGroup.Name == actGrpMasterName)
                {
                    actGrpMaster = actionGroup;
                    break;
                }
            }

            var targetActGrp = actGrpMaster ?? slide.AddActionGroup(actGrpMasterName);

            // An existing group is filled again only for a question bank slide.
            if (actGrpMaster == null || currentQuestionBankSlide != null)
            {
                var actAnsweredMode = new bwActIfThen();

                if (IsSurvey)
                {
                    actAnsweredMode.Condition.Statement = new bwCompare(eCompareOp.gt,
                        PlayerUtils.BuildPath(InteractionID, "AttemptCount"), eValueType.num, "1", eValueType.str);
                    actAnsweredMode.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                }
                else
                {
                    if (IsPublishingQuiz(service))
                    {
                        var comparisonGroup = new bwOr();
                        comparisonGroup.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath(InteractionID, "Status"),
                            eValueType.num, "correct", eValueType.str);

                        if (IsQuestionBankQuestion && currentQuestionBankSlide != null)
                        {
                            // A drawn question also needs its parent to be this bank slide.
                            var inSceneStatement = new bwAnd();
                            inSceneStatement.Statements.Add(new bwCompare(eCompareOp.eq,
                                PlayerUtils.BuildPath("_parent", "Id"), eValueType.num,
                                currentQuestionBankSlide.UniqueKey, eValueType.str));

                            foreach (var quiz in GetQuizzesForPublishFromQuestionBankSlide(currentQuestionBankSlide))
                            {
                                comparisonGroup.AddCompare(eCompareOp.eq,
                                    PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"), eValueType.num,
                                    BridgeWaterValueHelper.GetBooleanString(true), eValueType.var);
                            }

                            inSceneStatement.Statements.Add(comparisonGroup);
                            actAnsweredMode.Condition.Statement = inSceneStatement;
                        }
                        else
                        {
                            foreach (var quiz in GetQuizzesForPublish())
                            {
                                comparisonGroup.AddCompare(eCompareOp.eq,
                                    PlayerUtils.BuildPath("_player", quiz.UniqueKey, "QuizComplete"), eValueType.num,
                                    BridgeWaterValueHelper.GetBooleanString(true), eValueType.var);
                            }

                            actAnsweredMode.Condition.Statement = comparisonGroup;
                        }
                    }
                    else
                    {
                        actAnsweredMode.Condition.Statement = new bwCompare(eCompareOp.eq,
                            PlayerUtils.BuildPath(InteractionID, "Status"), eValueType.num, "correct", eValueType.str);
                    }

                    actAnsweredMode.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));

                    // An incorrect answer also counts once its attempts are used up: with
                    // Attempts 2, the third incorrect attempt.
                    var actCheckAnswered = new bwActIfThen();
                    actCheckAnswered.Condition.Statement = new bwCompare(eCompareOp.eq,
                        PlayerUtils.BuildPath(InteractionID, "Status"), eValueType.num, "incorrect", eValueType.str);

                    var actCheckAttempts = new bwActIfThen();
                    actCheckAttempts.Condition.Statement = new bwCompare(eCompareOp.gt,
                        PlayerUtils.BuildPath(InteractionID, "AttemptCount"), eValueType.num,
                        ((int)Attempts).ToString(), eValueType.str);

                    actCheckAttempts.AddThenAction(new bwActExeActionGroup(AnsweredModeActGroup));
                    actCheckAnswered.AddThenAction(actCheckAttempts);
                    actAnsweredMode.AddElseAction(actCheckAnswered);
                }

                targetActGrp.AddAction(actAnsweredMode);
            }

            return new bwActExeActionGroup(actGrpMasterName);
        }

        /// <summary>
        /// Looks up the next slide trigger in the Next button action group of the slide, as the
        /// model generation's form of this method does; nothing is added to the action group.
        /// </summary>
        private void PublishInteractionCantSkip(bwSlide slide)
        {
            var actionGroup = TriggerPublish.FindActionGroup(slide, "ActGrpOnNextButtonClick");
            if (actionGroup == null) return;

            bwAction actTriggerNextSlide = null;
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

        /// <summary>
        /// Adds the prompt text a dropdown shows before an item is chosen, centred in the
        /// droplist.
        /// </summary>
        public static void SetSelectTextEmf(IPlayerService service, IShape dropDown, bwSlideBase slideObj, ITextBaseFormat textBaseFormat,
            SizeF slideSize, bwObjDroplist droplist, string rtftext, bool rightToLeft)
        {
            var selectText = ProjectProvider.Current.PlayerData.GetKnownString(KnownPlayerString.Select);
            var textPlayerObjName = "txt2_" + droplist.Id;
            var layoutDefault = new Rectangle(4, 1, droplist.Width, droplist.Height);

            droplist.Data.TextData.AltText = selectText;

            using (var doc = TextPane.CreateTextProvider(textBaseFormat, Rectangle.Empty, rtftext))
            {
                doc.SelectAll();
                var selection = doc.Document.Selection;
                selection.Text = selectText;
                selection.Paragraph.Alignment = TextAlign.Center;
                selection.Paragraph.RightToLeft = rightToLeft;

                // Centres the line: a droplist 30 high with text 14 high gives Y = 8.
                if (textBaseFormat != null)
                {
                    using (var regularFont = new Font(textBaseFormat.DefaultFontName, textBaseFormat.DefaultFontSize, textBaseFormat.DefaultFontStyle))
                    {
                        var size = TextRenderer.MeasureText(selectText, regularFont);
                        layoutDefault.Y = (layoutDefault.Height - size.Height) / 2;
                        layoutDefault.Height = size.Height;
                        droplist.Data.TextData.VAlign = eVAlign.center;
                    }
                }

                doc.LayoutBounds = layoutDefault;
                service.AddText(doc, textPlayerObjName, textPlayerObjName, droplist.Data.TextData);
            }
        }

        /// <summary>
        /// The shuffle group made for this interaction inside the given player container, or null.
        /// </summary>
        protected bwShuffleGroup GetShuffleGroup(bwStageObject stageObj)
        {
            if (stageObj is bwIObjectList { Objects.Objects: { } objects })
            {
                return objects.Find(obj => obj is bwShuffleGroup && obj.Tag == this) as bwShuffleGroup;
            }

            return null;
        }
    }
}
