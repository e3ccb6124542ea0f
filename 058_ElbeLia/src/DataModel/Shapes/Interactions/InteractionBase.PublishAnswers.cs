/*
 * Generates the player data for a quiz interaction at publish time: it names per-instance runtime
 * variables and action groups, finds the quizzes the question belongs to, and fills a
 * bwInteraction with choices, response definitions, answers, evaluation statements and feedback
 * actions. PublishAddChoices drives a loop over the choice shapes that calls PublishAddChoice,
 * PublishAddResponseDefinition, PublishAddStatement, PublishAddAnswer, PublishAddEvaluationPairs,
 * AdjustVars and PublishAddFeedBack in turn. Feedback is chosen by FeedbackType and ends in either
 * AddFeedBack, which shows a slide layer, or ResumeAndBranchOnEvalAnswer, which moves on. Both
 * gate their actions on the interaction's attempt-count variable compared with AttemptsCount.
 * Surveys publish neutral answers worth zero points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.DataModel;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design;
using Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Bridgewater.Player.Shapes;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Player;
using IInteractionBaseShape = ElbeLia.Shapes.IInteractionBaseShape;
using Zaldaren.Design.Ai;
using Zaldaren.Scripting.NodeFactories;
using Zaldaren.Runtime.Remoting;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape, INotifyCheckedChanged
        where TModel : InteractionBaseShapeModel, new()
    {

        #region Properties
        /// <summary>
        /// Each name property below joins a fixed prefix to UniqueKey, so interactions with
        /// different keys get different variable and action group names on the same slide.
        /// </summary>
        public string InteractionEnabledVar
        {
            get
            {
                return "IntActEnabled_" + this.UniqueKey;
            }
        }


        #endregion
        // These accessibility properties ought to be made overridable members of
        // the DragDropPanel base class, but doing so offers more risk (and effort)...
        #region Properties/Methods -- Added for Accessibility / Tabify functionality

        public virtual Zaldaren.Design.TabOrder.TabOrderSortingMode TabOrderChildSortingMode
        {
            // Default for interactions; subclasses override to change how child shapes are ordered
            // for tabbing.
            get
            {
                return Design.TabOrder.TabOrderSortingMode.NormalGroup;
            }
        }

        /// <summary>
        /// By default only the interaction's elements are tab stops; subclasses may override.
        /// </summary>
        public virtual Zaldaren.Design.TabOrder.InteractionTabStopBehavior TabStopBehavior
        {
            get
            {
                return Design.TabOrder.InteractionTabStopBehavior.ElementTabStopsOnly;
            }
        }

        /// <summary>
        /// Per-instance review mode variable name, built like the other names from a prefix and
        /// UniqueKey.
        /// </summary>
        public string ReviewModeVar
        {
            get
            {
                return "ReviewMode_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// Per-instance retry mode variable name.
        /// </summary>
        public string RetryModeVar
        {
            get
            {
                return "RetryMode_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// Per-instance variable name for the current quiz.
        /// </summary>
        public string CurrentQuizVar
        {
            get
            {
                return "CurrentQuiz_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// Per-instance variable name for the answered state.
        /// </summary>
        public string AnsweredVar
        {
            get
            {
                return "IntActAnswered_" + this.UniqueKey;
            }
        }

        #endregion
        /// <summary>
        /// Action group names follow the same prefix plus UniqueKey scheme as the variables above.
        /// </summary>
        public string ReviewModeActGroup
        {
            get
            {
                return "ReviewInt_" + this.UniqueKey;
            }
        }

        public string ReviewModeShowCorrectIncorrectActGroup
        {
            get
            {
                return "ReviewIntCorrectIncorrect_" + this.UniqueKey;
            }
        }

        public string AnsweredModeActGroup
        {
            get
            {
                return "AnsweredInt_" + this.UniqueKey;
            }
        }

        /// <summary>
        /// AddFeedBack runs the action group with this name whenever it shows a feedback layer.
        /// </summary>
        public string DisableChoicesActGroup
        {
            get
            {
                return "DisableChoices_" + this.UniqueKey;
            }
        }

        #region Helper Methods


        /// <summary>
        /// Decided by the scene that holds this slide, not by the interaction; GetQuizzesForPublish
        /// uses it to choose how question IDs are matched.
        /// </summary>
        private Boolean IsQuestionBankQuestion
        {
            get
            {
                return Slide.Slides.Scene is IQuestionBankScene;
            }
        }

        /// <summary>
        /// With multiple quizzes supported, returns each quiz whose question IDs include the bank
        /// slide's Guid; otherwise returns only the LMS result quiz, or an empty list when there is
        /// none.
        /// </summary>
        private List<IQuiz> GetQuizzesForPublishFromQuestionBankSlide(IQuestionBankSlide questionBankSlide)
        {
            List<IQuiz> quizzes = new List<IQuiz>();
            // The `as` cast gives null when Project is not a Story, and the QuizManager calls
            // below would then throw.
            var project = (Project as Story);

            if (ProjectRules.SupportsMultipleQuizzes)
            {
                foreach (IQuiz quiz in project.QuizManager.GetQuizzes())
                {
                    foreach (Guid questionID in quiz.GetQuestionIDs())
                    {
                        if (questionID == questionBankSlide.Guid)
                        {
                            // A quiz may list the same ID more than once; the Contains check keeps
                            // each quiz in the result once.
                            if (!quizzes.Contains(quiz))
                            {
                                quizzes.Add(quiz);
                            }
                        }
                    }
                }
            }
            else
            {
                //without multiple questions, all question bank questions appear on a LMSResult slide, so we can just add that one quiz
                var lmsResultScene = project.QuizManager.GetLMSResultSlideQuiz();
                // The list is still empty here, so the Contains check is the null test that
                // matters.
                if (lmsResultScene != null && !quizzes.Contains(lmsResultScene))
                {
                    quizzes.Add(lmsResultScene);
                }
            }

            return quizzes;
        }

        /// <summary>
        /// Scans every quiz's question IDs. For a question on a question bank scene, each ID is
        /// looked up as a bank slide, and the quiz matches if that bank holds a question for this
        /// slide that is not excluded from the draw. Otherwise the quiz matches if an ID equals
        /// this slide's Guid. Example: quiz Q lists bank B, and B holds this slide with
        /// ExcludeFromDraw false, so Q is returned.
        /// </summary>
        public List<IQuiz> GetQuizzesForPublish()
        {
            List<IQuiz> quizzes = new List<IQuiz>();
            var project = (Project as Story);
            foreach (IQuiz quiz in project.QuizManager.GetQuizzes())
            {
                foreach (Guid questionID in quiz.GetQuestionIDs())
                {
                    // The property does not change inside the loop, but it is checked for each ID,
                    // so bank questions take this branch for every ID.
                    if (this.IsQuestionBankQuestion)
                    {
                        // IDs that do not resolve to a question bank slide give null and add
                        // nothing.
                        IQuestionBankSlide questionBankSlide = (this.Project.GetSlide(questionID) as IQuestionBankSlide);
                        if (questionBankSlide != null)
                        {
                            var questions = questionBankSlide.GetQuestions();
                            foreach (var question in questions)
                            {
                                if (question.SlideGuid == this.Slide.Guid && !question.ExcludeFromDraw)
                                {
                                    if (!quizzes.Contains(quiz))
                                    {
                                        quizzes.Add(quiz);
                                        // The break only leaves the loop over the bank's
                                        // questions. The outer ID loop goes on, and the Contains
                                        // check stops a second add.
                                        break;
                                    }
                                }
                            }
                        }

                        // Skips the direct Guid comparison, so a bank question is matched only
                        // through the banks that draw it.
                        continue;
                    }

                    // Non-bank questions match when the quiz lists this slide's own Guid.
                    if (questionID == this.Slide.Guid)
                    {
                        if (!quizzes.Contains(quiz))
                        {
                            quizzes.Add(quiz);
                        }
                    }
                }
            }

            return quizzes;
        }
        /// <summary>
        /// True when any exclude entry under the model's ExcludeFromQuizIds holds a Value that
        /// casts to this Guid.
        /// </summary>
        public bool ExcludeFromQuizId(Guid guid)
        {
            return Model.Properties.ExcludeFromQuizIds.ChildElements.OfType<InteractionShapeExcludeFromQuizIdModel>().Any(child => (Guid)child.Value == guid);
        }

        /// <summary>
        /// Appends only when the ID is absent, so calls through this method never store the same
        /// quiz ID twice.
        /// </summary>
        public void AddExcludeFromQuizID(Guid id)
        {
            if (!ExcludeFromQuizId(id))
            {
                Model.Properties.ExcludeFromQuizIds.Append(new InteractionShapeExcludeFromQuizIdModel(id));
            }
        }

        #endregion

        #region Base Class Methods
        ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Publish the interaction for the special case where there is only a
        /// single wrong choice. Subclasses need to override if they have more than one
        /// choice.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="slide"></param>
        /// <param name="interactionobj"></param>
        public void PublishSingleWrongChoiceData(IPlayerService service, bwSlide slide, bwInteraction interactionobj)
        {
            // Surveys score zero; otherwise the single wrong answer carries IncorrectPoints, and
            // the same values are used for the answer's Points and for AdjustVars.
            int points = IsSurvey ? 0 : IncorrectPoints;
            // A new Guid gives each call its own answer ID.
            bwAnswer wrongans = new bwAnswer()
            {
                Status = IsSurvey ? eStatusType.neutral : eStatusType.incorrect,
                Id = CommonUtils.GetUniqueKey(System.Guid.NewGuid()),
                Points = IsSurvey ? 0 : IncorrectPoints,
                Evaluate = new bwEvaluate()
            };

            // This is the answer's only evaluation statement.
            wrongans.Evaluate.AddStatement(new bwEvalStatementOther());

            interactionobj.AddAnswer(wrongans);

            AdjustVars(wrongans, slide, points, IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            // GetSingleWrongChoiceSubslide returns null for NoFeedback or when no layer exists,
            // and the answer then resumes directly instead of showing feedback.
            ISubSlide subslide = GetSingleWrongChoiceSubslide();
            if (subslide == null)
            {
                // ResumeAndBranchOnEvalAnswer adds straight to the list it is given, so a null
                // Actions must be replaced first.
                if (wrongans.Actions == null)
                {
                    wrongans.Actions = new bwActionList();
                }
                ResumeAndBranchOnEvalAnswer(wrongans.Actions, slide, wrongans, this.IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            }
            else
            {
                AddFeedBack(wrongans, subslide, slide, this.IsSurvey ? eStatusType.neutral : eStatusType.incorrect);
            }
        }

        /// <summary>
        /// Get the subslide to use when there is only one wrong choice. This is used
        /// when publishing a question with a single wrong answer or optional true/false.
        /// </summary>
        /// <returns></returns>
        public virtual ISubSlide GetSingleWrongChoiceSubslide()
        {
            // Null tells callers to skip feedback and resume.
            if (this.FeedbackType == InteractionFeedbackType.NoFeedback)
            {
                return null;
            }
            
            // Surveys use the thank-you layer; scored questions use the incorrect layer, and
            // either may itself be null.
            return this.IsSurvey ? this.ThankYouFeedbackSubslideForPublish : this.IncorrectFeedbackSubslideForPublish;
        }

        /// <summary>
        /// Does nothing here; subclasses with statements or drop areas fill it.
        /// PublishAddChoicesCore passes the ref IDs, so a value set in one iteration carries into
        /// the next.
        /// </summary>
        public virtual void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice,ref string statementid, ref string dropareaid)
        {
        }

        /// <summary>
        /// Sets both ref outputs, stageobjId to the shape's key and choiceid from
        /// ChoiceIdFromShape, then registers the choice under a display name. PublishAddChoicesCore
        /// reads choiceid right after this call.
        /// </summary>
        public virtual void PublishAddChoice(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string choiceid, ref string stageobjId)
        {
            bwInteractionData choicedata = null;
            stageobjId = choice.UniqueKey;
            choiceid = ChoiceIdFromShape(choice);

            #region get display name
            // Text box choices are named by their plain text. Shapes that are not text boxes, or
            // whose text is empty, fall back to DisplayName.
            String displayName = String.Empty;
            ITextBoxBase choiceShape = choice as ITextBoxBase;
            if (choiceShape != null)
            {
                displayName = choiceShape.PlainText;
            }

            if (displayName == String.Empty)
            {
                displayName = choice.DisplayName;
            }
            #endregion

            choicedata = new bwInteractionData(choiceid, displayName);

            interactionobj.AddChoice(choicedata);
            // Runs after the choice is added, so subclasses attach extra data to the same
            // choicedata object that the interaction already holds.
            PublishExtraChoiceData(service, interactionobj, choicedata, choice);
        }

        /// <summary>
        /// Hook with no base behavior.
        /// </summary>
        protected virtual void PublishExtraChoiceData(IPlayerService service, bwInteraction interactionobj, bwInteractionData choiceData, IShape choiceShape)
        {
        }

        /// <summary>
        /// Adds the answer to the interaction before returning it, so callers go on to add
        /// evaluation statements and actions to an answer that is already registered.
        /// </summary>
        public virtual bwAnswer PublishAddAnswer(bwInteraction interactionobj, Int32 points, eStatusType answerstatus, String id)
        {
            bwAnswer ans = new bwAnswer()
            {
                Id = id,
                Status = answerstatus,
                Evaluate = new bwEvaluate(),
                Points = points
            };
            interactionobj.AddAnswer(ans);
            return ans;
        }

        /// <summary>
        /// Returns null when there is no scoring data. Otherwise it turns the shape's scoring data
        /// into points, status and ID.
        /// </summary>
        public virtual bwAnswer PublishAddAnswer(bwInteraction interactionobj, IScoringData iscoredata)
        {
           

            if (iscoredata != null)
            {
                Int32 points = 0;
                if (!this.IsSurvey)
                {
                    // AllOrNothing and OnceScored give MaxPoints or IncorrectPoints; ShapePoints
                    // uses the shape's own points; any other type leaves 0. Example: MaxPoints 10,
                    // IncorrectPoints 0, correct choice gives 10.
                    switch (ScoreType)
                    {
                        case InteractionScoreType.AllOrNothing:
                        case InteractionScoreType.OnceScored:
                            points = iscoredata.Correct ? MaxPoints : IncorrectPoints;
                            break;
                        case InteractionScoreType.ShapePoints:
                            points = iscoredata.Points;
                            break;
                        default:
                            // do nothing.
                            break;
                    }
                }

                // Starts with a random ID and replaces it with the scoring shape's UniqueKey when
                // there is a shape, so the answer ID then matches that shape.
                string dropareaid = CommonUtils.GetUniqueKey(System.Guid.NewGuid());
                if(iscoredata.Shape != null)
                {
                    dropareaid = iscoredata.Shape.UniqueKey;
                }
                // Surveys are always neutral; otherwise Correct picks the correct or incorrect
                // status.
                return PublishAddAnswer(interactionobj, points, this.IsSurvey ? eStatusType.neutral : iscoredata.Correct ? eStatusType.correct : eStatusType.incorrect, dropareaid);
            }

            return null;
        }

        /// <summary>
        /// Builds the runtime rule that records a response: if the choice shape's _checked property
        /// is true, add "choices.&lt;choiceId&gt;" to the interaction's responses. Example:
        /// relative key "s1" and choice "c2" give a compare on "s1._checked" and a response of
        /// "choices.c2".
        /// </summary>
        public virtual void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {
            bwActIfThen ourif = new bwActIfThen()
            {
                Condition =
                {
                    Statement = new bwCompare(eCompareOp.eq,
                        relativeShapeId + "._checked",
                        eValueType.property,
                        "true",
                        eValueType.boolean)
                }
            };

            ourif.AddThenAction(new bwActAddResponse(interaction.Id, "choices." + choiceId, eValueType.str));
            interaction.ResponseDefinition.AddAction(ourif);
        }

        /// <summary>
        /// Uses the same "choices.&lt;choiceId&gt;" string as PublishAddResponseDefinition, which
        /// links a recorded response to this answer. It also adds a debug trace action that names
        /// the answer's status.
        /// </summary>
        public virtual void PublishAddEvaluationPairs(string choiceId, bwAnswer answer)
        {
            bwEvalStatementEquals statement = new bwEvalStatementEquals("choices." + choiceId, false);
            answer.AddAction(new bwActDebugTrace("You have answered " + answer.Status.ToString()));

            // An answer built outside PublishAddAnswer may have no bwEvaluate yet, so one is
            // created before the statement is added.
            if (answer.Evaluate == null)
            {
                answer.Evaluate = new bwEvaluate();
            }
            answer.Evaluate.AddStatement(statement);
        }

        /// <summary>
        /// Hook for interactions that pair choices with statements; it does nothing here.
        /// </summary>
        public virtual void PublishAddEvaluationPairs(string choiceId, string statementId, bwAnswer answer)
        {
        }

        /// <summary>
        /// The completion hook runs only after every choice is published, so overrides see the
        /// whole set of choices on interactionobj.
        /// </summary>
        public void PublishAddChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            PublishAddChoicesCore(service, slide, interactionobj, stageObj);
            OnPublishAddChoicesComplete(service, slide, interactionobj);
        }

        protected virtual void OnPublishAddChoicesComplete(IPlayerService service, bwSlide slide, bwInteraction interactionobj)
        {
        }

        /// <summary>
        /// For each choice shape, in order: add the choice, define how its response is recorded,
        /// let subclasses add statements, build the scored answer, link the answer to the choice,
        /// adjust variables, then attach feedback or resume actions.
        /// </summary>
        public virtual void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            List<IShape> choices = this.ChoiceShapes;
            // The IDs start as "-1" and are passed by ref, so each hook sees the values left by
            // the previous choice until it overwrites them.
            string statementid = "-1";
            string dropareaid = "-1";
            string choiceid = "-1";
            string stageobjId = "-1";
            String relativeShapeId = "-1";

            foreach (IShape choice in choices)
            {
                this.PublishAddChoice(service, slide, interactionobj, stageObj, choice, ref choiceid, ref stageobjId);

                // The key of the choice relative to the slide gives the property path used in the
                // _checked comparison.
                relativeShapeId = this.Slide.GetRelativeKey(choice, this.Slide);

                this.PublishAddResponseDefinition(relativeShapeId, choiceid, interactionobj);
                this.PublishAddStatement(service,slide, interactionobj, stageObj,choice,ref statementid, ref dropareaid);

                // Every choice shape must implement IScoringDataProvider, or this cast throws
                // InvalidCastException.
                IScoringData iscoredata = ((IScoringDataProvider)choice).GetScoringDataInstance();

                // Null scoring data makes this null, and the null answer is passed on to the steps
                // below.
                bwAnswer ans = this.PublishAddAnswer(interactionobj, iscoredata);

                this.PublishAddEvaluationPairs(choiceid, ans);

                this.AdjustVars(ans, slide, iscoredata);

                this.PublishAddFeedBack(ans, slide, iscoredata);
            }
        }

        /// <summary>
        /// Picks feedback by FeedbackType. Each branch either wires a layer through AddFeedBack, or
        /// makes sure Actions exists and then calls ResumeAndBranchOnEvalAnswer.
        /// </summary>
        public virtual void PublishAddFeedBack(bwAnswer answer, bwSlide slide, IScoringData scoredata)
        {
            // Worked out once; only the ShowForDifferentChoice branch uses it, to check that the
            // choice's layer exists.
            ISubSlide feedBackSubSlide = GetFeedBackSubSlide(scoredata);
            switch (FeedbackType)
            {
                // No layers at all: surveys resume with a neutral status, scored questions branch
                // on Correct.
                case InteractionFeedbackType.NoFeedback:
                {
                    
                    if (answer.Actions == null)
                    {
                        answer.Actions = new bwActionList();
                    }
                    if (this.IsSurvey)
                    {
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                    }
                    else
                    {
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                    }
                        
                    break;
                }
                // Feedback only when the choice asks for it and its layer resolves; otherwise the
                // answer resumes.
                case InteractionFeedbackType.ShowForDifferentChoice:
                {
                    if (this.IsSurvey)
                    {
                        if (scoredata.ShowFeedback && feedBackSubSlide != null)
                        {
                            AddFeedBack(answer, slide, scoredata);
                        }
                        else
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                        }
                    }
                    else if (scoredata.ShowFeedback && feedBackSubSlide != null)
                    {
                        AddFeedBack(answer, slide, scoredata);
                    }
                    else
                    {
                        if (answer.Actions == null)
                        {
                            answer.Actions = new bwActionList();
                        }
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                    }
                    break;
                }
                // Surveys use the thank-you layer. Scored questions need the correct or incorrect
                // layer that matches the choice, and resume when it is missing.
                case InteractionFeedbackType.ForTryAgain:
                {
                    if (this.IsSurvey)
                    {
                        if (this.ThankYouFeedbackSubslideForPublish != null)
                        {
                            AddFeedBack(answer, ThankYouFeedbackSubslideForPublish,slide, eStatusType.neutral);
                        }
                        else
                        {
                            if (answer.Actions == null)
                            {
                                answer.Actions = new bwActionList();
                            }
                            ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
                        }
                    }
                    else if ((scoredata.Correct && this.CorrectFeedbackSubslideForPublish != null) 
                        || (!scoredata.Correct && this.IncorrectFeedbackSubslideForPublish != null))
                    {
                        AddFeedBack(answer, slide, scoredata);
                    }
                    else
                    {
                        if (answer.Actions == null)
                        {
                            answer.Actions = new bwActionList();
                        }
                        ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, scoredata.Correct);
                    }
                    break;
                }
                // Other feedback types add no actions to the answer.
                default: 
                {
                    break;
                }
            }
        }

        //it needs to be avaliable in multiple classes - also public because the other classes we use need to be able to see it.  if the mothods are not public some won't work
        public void AdjustVars(bwAnswer answer, bwSlide slide, IScoringData iscoringdata)
        {
            // Surveys and null scoring data give 0. AllOrNothing here uses CorrectPoints or
            // IncorrectPoints, and ShapePoints uses the shape's points. OnceScored is not listed,
            // so it also leaves 0.
            int points = 0;
            if (iscoringdata != null && !this.IsSurvey)
            {
                switch (ScoreType)
                {
                    case InteractionScoreType.AllOrNothing:
                        points = iscoringdata.Correct ? this.CorrectPoints : this.IncorrectPoints;
                        break;
                    case InteractionScoreType.ShapePoints:
                        points = iscoringdata.Points;
                        break;
                }
            }

            // Status follows the same survey, correct or incorrect rule as PublishAddAnswer.
            AdjustVars(answer, slide, points,this.IsSurvey ? eStatusType.neutral : iscoringdata.Correct ? eStatusType.correct : eStatusType.incorrect);
        }
        
        public void AdjustVars(bwAnswer answer, bwSlide slide, int score,eStatusType status)
        {
        }
        /** 
        * 
        * updated this to pass status rather then allways just correct and incorrect, the status in evaluating is not the same as this straight correct/incorrect status
        * it contains hints, cat's and other things.  This now passes the raw status to the engine
        * 
        **/
        protected void ResumeAndBranchOnEvalAnswer(bwActionList actions, bwSlide slide, bwAnswer ccanswer, bool iscorrect)
        {
            // Maps the flag to correct or incorrect; callers needing neutral use the status
            // overload.
            ResumeAndBranchOnEvalAnswer(actions, slide, ccanswer, iscorrect?eStatusType.correct:eStatusType.incorrect);
        }
        /// <summary>
        /// Adds the actions that move the player on. Incorrect answers go to the next slide only
        /// after the attempt-count variable exceeds AttemptsCount, and they also get try-again
        /// feedback. Any other status, such as correct or neutral, moves on at once. Example:
        /// AttemptsCount 2 and attempt count 3 trigger the next slide; attempt count 1 can show
        /// try-again instead.
        /// </summary>
        protected void ResumeAndBranchOnEvalAnswer(bwActionList actions, bwSlide slide, bwAnswer ccanswer, eStatusType status)
        {
            bwActTriggerNextSlide restartslide = new bwActTriggerNextSlide();

            //here attempts are tested, this should only be done on incorrect answers, not on hints and cats as these have their own
            //rules and requests to break out of an attempt - they should not be affected by attempt counts
            if (status == eStatusType.incorrect)
            {
                // Compares the interaction's attempt-count variable with AttemptsCount written as
                // a constant.
                bwCompare compareA = new bwCompare()
                {
                    ValueA = this.InteractionID + "."+ Variables.AttemptCountVarNameRef,
                    TypeA = eValueType.var,
                    Operator = eCompareOp.gt,
                    ValueB = this.AttemptsCount.ToString(),
                    TypeB = eValueType.CONSTANT
                };

                bwActIfThen currentif = new bwActIfThen()
                {
                    Condition = { Statement = compareA }
                };
                currentif.AddThenAction(restartslide);
                actions.Add(currentif);
                // No choice layer is passed, so in ShowForDifferentChoice mode this adds nothing,
                // while other modes fall back to TryAgainFeedbackSubslideForPublish.
                this.AddTryAgainFeedback(ccanswer, slide, null);
            }
            else
            {
                // Not incorrect, so the move to the next slide is unconditional.
                actions.Add(restartslide);
            }
        }

        /// <summary>
        /// ForTryAgain picks the correct or incorrect layer; ShowForDifferentChoice looks up the
        /// choice's own layer by FeedbackGuid when it asks for feedback. Other types and null
        /// scoring data give null.
        /// </summary>
        public virtual ISubSlide GetFeedBackSubSlide(IScoringData iscoringdata)
        {
            ISubSlide result = null;
            if (iscoringdata != null)
            {
                switch (this.FeedbackType)
                {
                    case InteractionFeedbackType.ForTryAgain:
                        result= iscoringdata.Correct ? this.CorrectFeedbackSubslideForPublish : this.IncorrectFeedbackSubslideForPublish;
                        break;
                    case InteractionFeedbackType.ShowForDifferentChoice:
                        result = iscoringdata.ShowFeedback ? GetSubSlide(iscoringdata.FeedbackGuid) : null;
                        break;
                }
            }
            return result;
        }

        public virtual void AddFeedBack(bwAnswer answer, bwSlide slide, IScoringData iscoringdata)
        {
            // Resolves the layer from the scoring data and then branches on Correct.
            AddFeedBack(answer, GetFeedBackSubSlide(iscoringdata), slide, iscoringdata.Correct);
        }
        public virtual void AddFeedBack(bwAnswer answer, ISubSlide subslide, bwSlide slide, bool iscorrect)
        {
            AddFeedBack(answer, subslide,slide, iscorrect? eStatusType.correct : eStatusType.incorrect);
        }

        /// <summary>
        /// When a layer exists, it is shown together with the DisableChoices action group under an
        /// attempt-count guard. Scored answers then also get max-attempt handling.
        /// </summary>
        public virtual void AddFeedBack(bwAnswer answer, ISubSlide subslide, bwSlide slide, eStatusType status)
        {
            if (subslide != null)
            {
                bwActShowSlideLayer tmpshow = subslide.CreatebwActShowSlideLayer();

                // Defaults to showing while attempts are within AttemptsCount (lte). This covers
                // correct and other non-incorrect statuses.
                bwActIfThen ourif = new bwActIfThen()
                {
                    Condition =
                    {
                        Statement = new bwCompare(
                            eCompareOp.lte,
                            this.InteractionID + "."+ Variables.AttemptCountVarNameRef,
                            eValueType.var,
                            this.AttemptsCount.ToString(),
                            eValueType.CONSTANT)
                    }
                };

                ourif.AddThenAction(tmpshow);
                ourif.AddThenAction(new bwActExeActionGroup(this.DisableChoicesActGroup));

                if (status == eStatusType.incorrect)
                {
                    // For incorrect answers, the guard becomes gt, so the layer appears only once
                    // attempts are used up. The try-again layer covers earlier attempts. Example:
                    // AttemptsCount 3 shows this layer at attempt 4.
                    ourif.Condition.Statement = new bwCompare(
                        eCompareOp.gt,
                        this.InteractionID + "."+ Variables.AttemptCountVarNameRef,
                        eValueType.var,
                        this.AttemptsCount.ToString(),
                        eValueType.CONSTANT);
                    // Added before ourif, so the try-again action comes ahead of the final
                    // feedback action in the answer's list.
                    AddTryAgainFeedback(answer, slide, subslide);
                }
                answer.AddAction(ourif);
            }
            // Neutral survey answers skip max-attempt handling.
            if (status != eStatusType.neutral)
            {
                AddMaxAttemptFeedback(answer, slide, status == eStatusType.correct);
            }

        }

        // Feedback, if any, to display if the answer is incorrect and there are multiple attempts
        private void AddTryAgainFeedback(bwAnswer incorrectAnswer, bwSlide slide, ISubSlide choiceSubSlide)
        {
            // With a single attempt there is no try again, so nothing is added.
            if (this.Attempts != InteractionAttempts.One)
            {
                ISubSlide tryagainslide = this.TryAgainFeedbackSubslideForPublish;
                // In per-choice mode the try-again layer is the choice's own layer, which may be
                // null.
                if (this.FeedbackType == InteractionFeedbackType.ShowForDifferentChoice)
                {
                    tryagainslide = choiceSubSlide;
                }

                if (tryagainslide != null)
                {
                    bwActShowSlideLayer tmpshow = tryagainslide.CreatebwActShowSlideLayer();

                    // Shows only while attempts stay below AttemptsCount (lt); for example, with 3
                    // attempts the layer shows at counts 1 and 2.
                    bwActIfThen ourif = new bwActIfThen()
                    {
                        Condition =
                        {
                            Statement = new bwCompare(
                                eCompareOp.lt,
                                this.InteractionID + "."+Variables.AttemptCountVarNameRef,
                                eValueType.var,
                                this.AttemptsCount.ToString(),
                                eValueType.CONSTANT)
                        }
                    };

                    ourif.AddThenAction(tmpshow);
                    // When the slide holds the layer, it is made modal, and whether it pauses the
                    // parent follows the layer's PauseMainTimeline setting.
                    bwSlideLayer stageObj = slide.FindSlideLayer(tryagainslide.UniqueKey);
                    if (stageObj != null)
                    {
                        stageObj.Modal = true;
                        stageObj.PauseParent = tryagainslide.PauseMainTimeline;
                    }
                    
                    incorrectAnswer.AddAction(ourif);
                }
            }
        }

        private void AddMaxAttemptFeedback(bwAnswer ccanswer, bwSlide slide,bool iscorrect)
        {
        }

        /// <summary>
        /// Surveys either resume with a neutral status when there is no thank-you layer, or show
        /// that layer through AddFeedBack with a neutral status.
        /// </summary>
        protected void AddSurveyFeedback(bwAnswer answer, bwSlide slide)
        {
            if (ThankYouFeedbackSubslideForPublish == null)
            {
                if (answer.Actions == null)
                {
                    answer.Actions = new bwActionList();
                }
                ResumeAndBranchOnEvalAnswer(answer.Actions, slide, answer, eStatusType.neutral);
            }
            else
            {
                AddFeedBack(answer, ThankYouFeedbackSubslideForPublish, slide, eStatusType.neutral);
            }

        }
        #endregion
    }
}
