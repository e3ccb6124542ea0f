/*
 * Handles the quiz side of an interaction shape. It builds review-mode player actions that show
 * correct choices and lock every choice. It decides whether the interaction counts toward the quiz
 * reported on the LMS results slide, and builds a submit action that evaluates only when some
 * choice is checked. It picks a player layout with navigation turned on and assembles the
 * published bwInteraction record. CreateInteraction gathers the max points, LMS inclusion and LMS
 * id and text from the private helpers below, while the virtual hooks let derived interactions
 * change which shapes and paths review mode acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.DataModel.Publish.Player;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime;
using Zaldaren.Player;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Globalization;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Shapes.Simple;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>,
        IInteractionBaseShape,
        INotifyCheckedChanged,
        INotifySlidePasted,
        IQuizzableItem
        where TModel : InteractionBaseShapeModel, new()
    {
        public void RemoveExcludeFromQuizID(Guid id)
        {
            // Checks every exclusion entry under the model's ExcludeFromQuizIds, so all entries
            // whose stored Guid equals id are targeted, not just the first; the cast expects each
            // entry's Value to hold a Guid.
            foreach (InteractionShapeExcludeFromQuizIdModel excludeModel in this.Model.Properties.ExcludeFromQuizIds.ChildElements.OfType<InteractionShapeExcludeFromQuizIdModel>())
            {
                if ((Guid)excludeModel.Value == id)
                {
                    excludeModel.Remove();
                }
            }
        }

        #region IShape Members

        /// <summary>
        /// Whether this interaction has built-in review screens or not.
        /// </summary>
        protected virtual bool ChoicesHaveBuiltInReviewState
        {
            // Defaults to false; derived interactions whose choices carry their own review
            // appearance override this.
            get { return false; }
        }

        /// <summary>
        /// By default review mode acts on the choice shapes themselves; derived interactions can
        /// return other shapes.
        /// </summary>
        protected virtual List<IShape> GetShapesForReviewMode()
        {
            return ChoiceShapes;
        }

        protected virtual List<IShape> GetAdditionalShapesForReviewMode()
        {
            return new List<IShape>();
        }

        protected virtual string GetPathForReviewMode(IShape shape)
        {
            // The path is taken relative to the shape's own slide, which is the path used both to
            // apply state actions and to disable the shape.
            return shape.Slide.GetRelativeKey(shape, shape.Slide);
        }

        protected virtual List<string> GetExtraPathsForDisableInReviewMode(IShape shape)
        {
            return new List<string>();
        }

        protected virtual bool ShouldAddReviewModeAction(IShape shape)
        {
            // Review state actions are added only for choices whose scoring data marks them
            // correct; all others are still disabled by AddReviewModeActions.
            return shape.GetScoringDataInstance().Correct;
        }

        public void NotifyGettingSlide()
        {
            // Public entry point that only forwards to the OnGettingSlide hook, so derived
            // interactions can react without changing the public contract.
            this.OnGettingSlide();
        }

        protected virtual void OnGettingSlide()
        {
            // intentionally left blank
        }
        #endregion

        /// <summary>
        /// This method adds the review state actions for the shape passed as the parameter.
        /// </summary>
        protected virtual void AddReviewModeActions(IPlayerService service, bwActionGroup actReviewMode, bwActionGroup actReviewShowCorrectIncorrect, IShape s)
        {
            // The path is computed once and reused both for the review state actions and for the
            // disable actions below.
            string ObjPath = this.GetPathForReviewMode(s);

            // Correct shapes get the review object-state actions in the show-correct/incorrect
            // group and are flagged as supporting review; other shapes are flagged as not
            // supporting it.
            if (this.ShouldAddReviewModeAction(s))
            {
                s.SupportsReview = true;
                foreach (bwAction objAct in s.GetObjectStateActions(service, null, ReviewName, ObjPath))
                {
                    actReviewShowCorrectIncorrect.AddAction(objAct);
                }
            }
            else
            {
                s.SupportsReview = false;
            }

            // The list returned by the hook is added to here, so overrides must return a list that
            // can be changed; adding ObjPath ensures the shape itself is always disabled.
            var lstPaths = this.GetExtraPathsForDisableInReviewMode(s);
            lstPaths.Add(ObjPath);

            foreach (string path in lstPaths)
            {
                // Each path is disabled in both review groups so that checked answers cannot be
                // changed while reviewing.
                actReviewMode.AddAction(new bwActSetEnabled(path, false));
                actReviewShowCorrectIncorrect.AddAction(new bwActSetEnabled(path, false));
            }
        }

        protected virtual bool HasReviewMode
        {
            // Review mode exists only when the interaction belongs to at least one quiz being
            // published.
            get { return this.GetQuizzesForPublish().Count > 0; }
        }


        #region IQuizzableItem Members       

        private string LmsID
        {
            get
            {
                // The LMS id is simply the name of the interaction type.
                return this.InteractionType.ToString();
            }
        }

        private string LmsText
        {
            get
            {
                // Falls back to DefaultName when the title has no plain text, so an untitled
                // question still reports a non-empty label.
                string lmsText = this.DefaultName;
                if (this.TitlePlainText != string.Empty)
                {
                    lmsText = this.TitlePlainText;
                }
                return lmsText;
            }
        }

        #endregion

        private bool ShouldAOInclude
        {
            get
            {
                // Works out whether this interaction feeds the quiz that the LMS result slide
                // reports.
                bool aoInclude = false;

                List<IQuiz> quizzes = new List<IQuiz>();
                if (this.IsQuestionBankQuestion)
                {
                    // A question-bank question is not tied to one quiz, so every slide in every
                    // scene is scanned for draw slides whose bank scene contains this question's
                    // slide, and their quizzes are collected.
                    foreach(IScene scene in this.Project.Scenes)
                    {
                        foreach(ISlide slide in scene.Slides)
                        {
                            ElbeLia.Quiz.IQuestionBankSlide questionBankSlide = slide as ElbeLia.Quiz.IQuestionBankSlide;
                            if(questionBankSlide != null)
                            {
                                ElbeLia.Quiz.IQuestionBankScene relatedBankScene = questionBankSlide.GetQuestionBankScene();
                                if(relatedBankScene != null && relatedBankScene.Slides.Contains(this.Slide as ISlide))
                                {
                                    quizzes.AddRange(this.GetQuizzesForPublishFromQuestionBankSlide(questionBankSlide));
                                }
                            }
                        }
                    }
                }
                else
                {
                    quizzes.AddRange(this.GetQuizzesForPublish());
                }

                // The project is cast to Story to reach the quiz manager; with no LMS result quiz,
                // the interaction is not included.
                Story publishProject = this.Slide.Project as Story;
                IQuiz lmsQuiz = publishProject.QuizManager.GetLMSResultSlideQuiz();

                if (lmsQuiz != null)
                {
                    // In points-and-message mode, inclusion means the LMS quiz itself is one of
                    // this interaction's quizzes.
                    if (lmsQuiz.ResultsMode == QuizResultsMode.PointsAndMessage)
                    {
                        foreach (IQuiz iquiz in quizzes)
                        {
                            if (iquiz == lmsQuiz)
                            {
                                aoInclude = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // In other modes the LMS quiz lists further result slides, and inclusion
                        // means one of this interaction's quizzes reports to one of those result
                        // slides; the first match returns true at once.
                        foreach (IResultQuestionData q in lmsQuiz.ResultsDataList)
                        {
                            Guid id = q.ID;

                            foreach (IQuiz iquiz in quizzes)
                            {
                                if (iquiz.ResultSlideGuid == id)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return aoInclude;
            }
        }

        protected virtual bwCondition GetValidCondition(ITrigger itrigger)
        {
            // Builds an OR over all choices, so the condition holds as soon as any choice's
            // _checked value is true.
            bwOr orCond = new bwOr();

            foreach (IShape shape in this.ChoiceShapes.AsReadOnly())
            {
                // Paths are relative to the trigger when one is given, otherwise relative to this
                // interaction's slide.
                string path = itrigger != null ? itrigger.GetRelativeKey(shape, this.Slide) : this.Slide.GetRelativeKey(shape, this.Slide);
                orCond.AddCompare(eCompareOp.eq, path + "._checked",
                    eValueType.PATH, "true", eValueType.boolean);
            }

            bwCondition cond = new bwCondition(orCond);
            return cond;
        }

        public virtual bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
        {
            // Targets InteractionID alone, or InteractionID under relativePath when one is
            // supplied.
            bwActEvalInteraction act =
                new bwActEvalInteraction(string.IsNullOrEmpty(relativePath) ? this.InteractionID : PlayerUtils.BuildPath(relativePath, this.InteractionID));

            bwActIfThen actSubmit = new bwActIfThen(this.GetValidCondition(itrigger));

            actSubmit.AddThenAction(act);

            // When no choice is checked, a skippable survey simply moves to the next slide; any
            // other question opens the invalid-prompt slide in the compact message window instead.
            if ((this.IsSurvey && this.UserMaySkip))
            {
                var actIfElse = new bwActTriggerNextSlide();
                actSubmit.AddElseAction(actIfElse);
            }
            else
            {
                bwActGotoAndPlay actIfElse = new bwActGotoAndPlay(PlayerUtils.BuildPath("_player", this.Project.MessageSceneName, "InvalidPromptSlide"), SlideMap.eSlideMapLinkType.PATH, "MessageWnd", eWndType.compactPlayer);
                actSubmit.AddElseAction(actIfElse);
            }

            return actSubmit;
        }

        public string GetPlayerLayoutName()
        {
            // The base layout depends on whether the question is a survey or a scored quiz
            // question.
            string slideTypeName = this.IsSurvey ? "Survey Questions Answered" : "Quiz Questions Answered";
            string defaultLayoutName = this.Project.PlayerData.GetLayoutNameForSlideType(slideTypeName);

            // Some "Questions Answered" slide layouts hide the navigation buttons
            // so we may need a layout that shows them
            ISlideNavigationData slideData = SlideNavigationData.CopyFrom(this.Slide.RootSlide.SlideNavigationData);
            // Make sure they are turned on
            slideData.NextButton = true;
            slideData.PreviousButton = true;
            slideData.NextGesture = true;
            slideData.PreviousGesture = true;
            slideData.SubmitButton = false;

            // If the default layout's navigation differs from these forced settings, a layout
            // matching them is looked up; otherwise the default is kept.
            if (!this.Project.PlayerData.LayoutsEqual(slideTypeName, slideData))
            {
                return this.Project.PlayerData.GetLayoutNameFromNavData(slideTypeName, slideData);
            }
            return defaultLayoutName;
        }

        #region Publish Methods
        private int GetInteractionMaxPointsForPublish()
        {
            // For HighestScore the maximum is the best single choice, e.g. choices worth 10, 5 and
            // 20 give 20; starting at 0 means all-negative choices give 0, and other score types
            // use MaxPoints.
            if(this.ScoreType == InteractionScoreType.HighestScore)
            {
                int max = 0;
                foreach(IScoringDataProvider scoringDataProvider in this.Choices)
                {
                    IScoringData scoringData = scoringDataProvider.GetScoringDataInstance();
                    if (scoringData.Points > max)
                    {
                        max = scoringData.Points;
                    }
                }

                return max;
            }

            return this.MaxPoints;
        }

        private bwInteraction CreateInteraction()
        {
            // SkipEnabled is set only for surveys that let the user skip, which matches the
            // else-branch in GetSubmitAction.
            bwInteraction bwInt = new bwInteraction()
            {
                Type = this.PublishInteractionType,
                Id = this.InteractionID,
                MaxPoints = this.GetInteractionMaxPointsForPublish(),
                IsSurvey = this.IsSurvey,
                IsTracked = this.IsTracked,
                AOInclude = this.ShouldAOInclude,
                SkipEnabled = (this.UserMaySkip && this.IsSurvey),
                LMSId = this.LmsID,
                LMSText = this.LmsText
            };

            return bwInt;
        }
        #endregion

    }
}
