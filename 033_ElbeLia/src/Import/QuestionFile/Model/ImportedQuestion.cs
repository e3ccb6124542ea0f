/*
 * Base for one question parsed from a block of spreadsheet lines: it turns the lines into a score,
 * a title and answers, checks them, shows the question as a grid list row, and builds it into a
 * quiz slide. ValidateQuestion runs ParseQuestion, then the shared score and answer-count checks,
 * then the subtype's ValidateQuestionCore, and collects the messages in Errors. AddToQuestionGroup
 * later reads the Answers and Score that validation fills, so validation must run first. Subtypes
 * choose the interaction shape, the answer rules, the choice limit and survey mode; surveys get no
 * score and no correct marks.
 */
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using static ElbeLia.Story;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElbeLia.Import.QuestionFile.Model
{
    /// <summary>
    /// Represents an imported quesiton from the spreadsheet.
    /// </summary>
    /// <remarks>
    /// To implement a new question, inherit from ImportedQuestion and override the necessary methods. Below is a list
    /// of items to consider:
    ///
    /// 1) Add the new type to the dictionary in the ImportedQuestionFactory.
    ///
    /// 2) Implement QuestionType property.
    ///
    /// 3) Override AddInteractionCore to create the proper type of InteractionBase and return it.
    ///
    /// 4) Override ValidateQuestionCore to validate the answers parsed after the question type, score, and title lines.
    ///
    /// </remarks>
    public abstract class ImportedQuestion : IGridListItem
    {
        /// <summary>
        /// Data IDs that name the grid list values; OnItemEvent compares against the include ID to
        /// decide whether to raise ItemIncludeChanged.
        /// </summary>
        public const string DataIDQuestionIncludeCheck = "questionInclude";
        public const string DataIDQuestionType = "questionType";
        public const string DataIDQuestionText = "questionText";
        public const string DataIDQuestionAttempts = "questionAttempts";
        public const string DataIDQuestionPoints = "questionPoints";

        private GridListItemValues itemValues;

        /// <summary>
        /// These are the backing values for the grid row. Include, Title and Score read and write
        /// them directly, so the grid shows exactly the values the model uses.
        /// </summary>
        readonly GridListItemValue glivInclude = new GridListItemValue(DataIDQuestionIncludeCheck);
        readonly QuestionGridListItemValue glivType = new QuestionGridListItemValue(DataIDQuestionType, null);
        readonly QuestionGridListItemValue glivText = new QuestionGridListItemValue(DataIDQuestionText, null);
        readonly GridListItemValue glivAttempts = new GridListItemValue(DataIDQuestionAttempts);
        readonly GridListItemValue glivPoints = new GridListItemValue(DataIDQuestionPoints);

        private readonly string id = Guid.NewGuid().ToString();

        private const string CorrectAnswerMark = "*";

        /// <summary>
        /// Splits an answer line: an optional leading asterisk marks the answer correct, the text
        /// up to the first pipe is the answer, and anything after the pipe is the response. For
        /// "*Paris|Well done" this gives Correct "*", Answer "Paris" and Response "Well done"; for
        /// "London" it gives only Answer "London". Every group is optional, so the pattern always
        /// matches from the start of the line.
        /// </summary>
        protected static Regex questionParser = new Regex(@"(?<Correct>\*?)(?<Answer>[^\|]*)\|?(?<Response>.*)",
            RegexOptions.Compiled);

        /// <summary>
        /// Matches a whole line made of an optional minus sign and digits, such as "10" or "-5". A
        /// line like "10 points" does not match and is read as the title.
        /// </summary>
        protected static Regex scoreParser = new Regex(@"^\-?[0-9]+$");

        /// <summary>
        /// One parsed answer line. SourceLine keeps the spreadsheet line so that errors can point
        /// back to it.
        /// </summary>
        protected sealed class ImportedQuestionAnswer
        {
            public string AnswerText { get; set; }

            public string ResponseText { get; set; }

            public bool IsCorrect { get; set; }

            public ParsedQuestionItem SourceLine { get; set; }
        }

        private IList<ParsedQuestionItem> questionParsedLines;

        /// <summary>
        /// QuestionType is read here, during base construction, before any derived constructor body
        /// runs; the shown overrides just return a resource string. Include starts out unchecked.
        /// </summary>
        public ImportedQuestion()
        {
            glivInclude.Value = false;
            glivType.Value = QuestionType;
            glivText.Heading = QuestionType;
            Errors = new List<QuestionImportError>();
            Answers = new List<ImportedQuestionAnswer>();
        }

        public GridListItemValues Values
        {
            get
            {
                // Built on first access and reused after that; the values appear in the order
                // include, type, text, points, attempts.
                return itemValues ?? (itemValues = new GridListItemValues
                {
                    glivInclude,
                    glivType,
                    glivText,
                    glivPoints,
                    glivAttempts
                });
            }
        }

        public abstract string QuestionType { get; }

        public GridListItemLinkType Link { get; set; }
        public string ID => id;
        public bool Visible { get => true; set { } }

        public bool Include
        {
            get { return (bool)glivInclude.Value; }
            set { glivInclude.Value = value; }
        }

        public event EventHandler ItemIncludeChanged;

        /// <summary>
        /// Any event on the include value raises ItemIncludeChanged, whatever the event type;
        /// events on other values do nothing.
        /// </summary>
        public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            if (val.DataID == DataIDQuestionIncludeCheck && ItemIncludeChanged != null)
                ItemIncludeChanged(this, EventArgs.Empty);
        }

        public virtual bool SupportsAnswerLevelFeedback => false;

        public virtual bool IsSurvey => false;

        public string Title
        {
            get { return glivText.Value as string; }
            private set { glivText.Value = value; }
        }

        /// <summary>
        /// Gets the maximum number of choices.
        /// </summary>
        /// <remarks>
        /// Most question types are okay with up to 10 choices whereas some have specific limitations.
        /// </remarks>
        public virtual int MaxChoices => 10;

        /// <summary>
        /// Null until a score line has been parsed; after that, the stored value is unboxed as an
        /// int.
        /// </summary>
        public int? Score
        {
            get
            {
                if (glivPoints == null || glivPoints.Value == null)
                    return null;

                return (int)glivPoints.Value;
            }
            private set { glivPoints.Value = value; }
        }

        /// <summary>
        /// The order of steps matters: the choices must exist before CreateFeedback reads
        /// ChoiceShapes and pairs them with the answers. Score.Value throws if no score was parsed,
        /// a case ValidateQuestion reports for graded types, so only validated questions should
        /// reach this method.
        /// </summary>
        public IStorylineSlideBase AddToQuestionGroup(IScene currentQuestionBank, int index)
        {
            var slide = CreateSlide(currentQuestionBank, index);
            var interaction = AddInteractionCore(slide);

            interaction.ApplyLayout(PlaceholderType.Content);
            SetTitle(interaction);
            //add answers
            AddAnswers(interaction, IncludeCorrectAnswer);
            CreateFeedback(interaction);

            // Surveys carry no points. Graded types copy the parsed score, which lies in
            // -1000..1000 once validation has passed.
            if (IsSurvey == false)
            {
                interaction.CorrectPoints = Score.Value;
            }

            slide.LayoutSlideType = "Quiz Questions";

            return slide;
        }

        /// <summary>
        /// Surveys get neither correct-answer marks nor whole-question feedback subslides.
        /// </summary>
        private bool IncludeCorrectAnswer => IsSurvey == false;
        private bool IncludeFeedbackText => IsSurvey == false;

        /// <summary>
        /// Returns false if any check fails, but keeps checking so that Errors gathers every
        /// problem in one pass.
        /// </summary>
        public bool ValidateQuestion(IList<ParsedQuestionItem> questionParsedLines)
        {
            Errors.Clear();

            //parse question will tell us validity of the format
            var parsed =  ParseQuestion(questionParsedLines);

            // A null Score compares false against both bounds below, so a missing score produces
            // only this error. The allowed range is -1000 to 1000, inclusive.
            if(IsSurvey == false && Score == null)
            {
                AddError(string.Format(Resources.GradedQuestionMustHaveScoreDefined, QuestionType), questionParsedLines[0]);
                parsed = false;
            }

            if (IsSurvey == false && Score > 1000)
            {
                AddError(Resources.GradedQuestionsMustHaveScoreLessThan1000, questionParsedLines[1]);
                parsed = false;
            }

            if (IsSurvey == false && Score < -1000)
            {
                AddError(Resources.GradedQuestionMustHaveScoreBetweenNegative1000And1000, questionParsedLines[1]);
                parsed = false;
            }

            //too many answers for certain types of questions
            for (var x = MaxChoices + 1; x <= Answers.Count; x++)
            {
                // Adds one error per extra answer: with MaxChoices 10 and 12 answers, x takes the
                // values 11 and 12 and flags Answers[10] and Answers[11].
                AddError(string.Format(Resources.QuestionCanOnlyHaveXAnswers, QuestionType, MaxChoices), Answers[x-1].SourceLine);
                parsed = false;
            }

            //the core validation is type specific.
            parsed &= ValidateQuestionCore();

            // The subtype check above uses the non-short-circuit &=, so its errors are still added
            // when earlier checks have already failed.
            return parsed;
        }

        protected abstract IInteractionBaseShape AddInteractionCore(IStorylineSlideBase slide);

        protected abstract bool ValidateQuestionCore();

        private bool ParseQuestion(IList<ParsedQuestionItem> questionLines)
        {
            // Stored before any check so that subtype validation can point errors at the last line
            // even when parsing stops early.
            questionParsedLines = questionLines;

            //validation: not a line with at least two rows (type and score and title). if it isn't we can't even assume the first line is the proper content

            if (questionParsedLines.Count == 1)
            {
                // A lone type line has no title; returning here leaves Score null and Answers
                // empty.
                AddError(Resources.ValidQuestionMustHaveATitle, questionParsedLines[0]);
                return false;
            }

            var textLineIndex = 1;

            var valid = true;

            var scoreLine = scoreParser.Match(questionParsedLines[textLineIndex].GetCleanText()).Value;

            if (string.IsNullOrEmpty(scoreLine) == false)
            {
                int score;
                // A digit string too large for an int, such as 99999999999, passes the regex but
                // fails here. Score is then set to 0, so the later missing-score error does not
                // also fire.
                if (int.TryParse(scoreLine, out score) == false)
                {
                    AddError(Resources.ScoreWasUnreadable, questionParsedLines[textLineIndex]);
                    Score = 0;
                    valid = false;
                }
                else
                {
                    // A survey that has a score is flagged as an error, but the score is still
                    // stored.
                    if(IsSurvey)
                    {
                        AddError(string.Format(Resources.SurveyQuestionsCannotHaveScoreValue, QuestionType), questionParsedLines[textLineIndex]);
                        valid = false;
                    }

                    Score = score;
                }

                textLineIndex++;
            }

            // True when the score was the last line, as in MC, 10; the error then points at that
            // last line.
            if (textLineIndex > questionParsedLines.Count - 1)
            {
                AddError(Resources.ValidQuestionMustHaveATitle, questionParsedLines[questionParsedLines.Count - 1]);
                valid = false;
            }
            else
            {
                Title = questionParsedLines[textLineIndex++].GetCleanText();
            }

            for (var itemIndex = textLineIndex; itemIndex <= questionParsedLines.Count - 1; itemIndex++)
            {
                var shapeText = questionParsedLines[itemIndex].GetCleanText();
                var match = questionParser.Match(shapeText);
                var answer = new ImportedQuestionAnswer();
                answer.IsCorrect = match.Groups["Correct"].Value.Trim() == CorrectAnswerMark;
                answer.AnswerText = match.Groups["Answer"].Value.Trim();
                answer.ResponseText = match.Groups["Response"].Value.Trim();
                answer.SourceLine = questionParsedLines[itemIndex];

                Answers.Add(answer);
            }
            return valid;
        }

        protected IStorylineSlideBase CreateSlide(IScene questionGroup, int index)
        {
            return new exZoomPanSlideBase(questionGroup.Slides) { Index = index };
        }

        protected void AddError(string errorText, ParsedQuestionItem sourceLine)
        {
            Errors.Add(new QuestionImportError(errorText, sourceLine));
        }

        public IList<QuestionImportError> Errors { get; private set; }

        protected IList<ImportedQuestionAnswer> Answers { get; private set; }

        protected IList<ParsedQuestionItem> QuestionParsedLines => questionParsedLines;

        /// <summary>
        /// Shared rule set for ValidateQuestionCore. singleAnswer rejects a second correct mark,
        /// and minimumAnswers sets the fewest answers allowed. requiresCorrectAnswer demands at
        /// least one asterisk; when it is false, every asterisk is rejected. supportsFeedBack false
        /// rejects any text after a pipe.
        /// </summary>
        protected bool ValidateAnswers(bool singleAnswer, int minimumAnswers, bool requiresCorrectAnswer, bool supportsFeedBack = true)
        {
            var correctAnswerEncountered = false;

            var valid = true;

            if(Answers.Count < minimumAnswers)
            {
                // Uses the singular noun for a minimum of one and the plural above that. The error
                // points at the block's last line.
                var lowercaseNoun = minimumAnswers > 1 ? Resources.AnswersLowerCase : Resources.AnswerLowerCase;
                AddError(string.Format(Resources.QuestionsMustHaveXAnswers, QuestionType, minimumAnswers, lowercaseNoun), QuestionParsedLines[QuestionParsedLines.Count - 1]);
                valid = false;
            }

            foreach (var answer in Answers)
            {
                // The first correct answer only sets the flag; in a single-answer question, each
                // later one is an error. When correct marks are not allowed, every marked answer
                // is an error instead.
                if(answer.IsCorrect && correctAnswerEncountered && singleAnswer)
                {
                    AddError(string.Format(Resources.QuestionsCannotHaveMoreThanOneCorrectAnswer, QuestionType), answer.SourceLine);
                    valid = false;
                }
                else if (answer.IsCorrect && requiresCorrectAnswer == false)
                {
                    AddError(string.Format(Resources.QuestionsMayNotHaveAnswersMarkedCorrect, QuestionType), answer.SourceLine);
                    valid = false;
                }
                else if (answer.IsCorrect)
                    correctAnswerEncountered = true;

                // A blank answer is accepted if its source line has a comment, and it is never
                // checked for response text. A non-blank answer with response text fails when
                // feedback is off.
                if(string.IsNullOrEmpty(answer.AnswerText.Trim()) && answer.SourceLine.HasComment() == false)
                {
                    AddError(string.Format(Resources.QuestionsDoNotSupportBlankAnswers, QuestionType), answer.SourceLine);
                    valid = false;
                }
                else if (supportsFeedBack == false && string.IsNullOrEmpty(answer.ResponseText.Trim()) == false)
                {
                    AddError(string.Format(Resources.QuestionsDoNotSupportChoiceLevelFeedback, QuestionType), answer.SourceLine);
                    valid = false;
                }
            }

            // With no answers at all, no message is added here, but the result is still false.
            if (correctAnswerEncountered == false && requiresCorrectAnswer)
            {
                if (Answers.Count > 0)
                {
                    if (singleAnswer)
                        AddError(string.Format(Resources.QuestionsMustHaveOneCorrectAnswer, QuestionType), QuestionParsedLines[QuestionParsedLines.Count - 1]);
                    else
                        AddError(string.Format(Resources.QuestionsMustHaveAtLeastOneCorrectAnswer, QuestionType), QuestionParsedLines[QuestionParsedLines.Count - 1]);
                }
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Virtual hook for each answer given as a shape choice. It sets the text and, when correct
        /// answers are included and the answer is marked, checks a checkable button and sets the
        /// Correct flag in the scoring data.
        /// </summary>
        protected virtual void AddAnswerShapeCore(IShape choiceshape, ImportedQuestionAnswer answer, bool includeCorrectAnswer)
        {
            choiceshape.Text = answer.AnswerText;
            choiceshape.Text = choiceshape.Text;

            if(includeCorrectAnswer && answer.IsCorrect)
            {
                var checkedShape = choiceshape as ICheckedButton;
                if(checkedShape != null)
                {
                    checkedShape.Checked = true;
                }

                choiceshape.GetScoringDataInstance().Correct = true;
            }
        }

        protected virtual void AddFreeformAnswerTextCore(IInteractionFreeFormChoice ffc, string text)
        {
            ffc.Text = text;
        }

        private void SetTitle(IInteractionBaseShape interaction)
        {
            interaction.TitleText = Title;
            interaction.TitleText = interaction.TitleBox.Text;
        }

        /// <summary>
        /// Only shape choices honour the asterisk. For free-form choices, every non-blank answer is
        /// marked correct whenever includeCorrectAnswer is true.
        /// </summary>
        private void AddAnswers(IInteractionBaseShape interaction, bool includeCorrectAnswer)
        {
            foreach(var answer in Answers)
            {
                // Blank answers produce no choice, so CreateFeedback pairs choices with the
                // non-blank answers only.
                if (string.IsNullOrEmpty(answer.AnswerText.Trim()) == false)
                {
                    var choiceToAdd = interaction.AddChoice();
                    if (choiceToAdd is IShape)
                    {
                        var choice = (IShape)choiceToAdd;
                        AddAnswerShapeCore(choice, answer, includeCorrectAnswer);
                    }
                    else if (choiceToAdd is IInteractionFreeFormChoice)
                    {
                        var ffc = (IInteractionFreeFormChoice)choiceToAdd;
                        AddFreeformAnswerTextCore(ffc, answer.AnswerText);

                        if (includeCorrectAnswer)
                            ffc.GetScoringDataInstance().Correct = true;
                    }
                }
            }
        }

        /// <summary>
        /// Picks one of three feedback modes. Per-choice feedback applies when the interaction
        /// supports ByChoice and some answer has response text. Otherwise graded questions get
        /// whole-interaction feedback with its own subslides, and surveys get none. A survey whose
        /// answers carry responses still gets per-choice feedback.
        /// </summary>
        private void CreateFeedback(IInteractionBaseShape interaction)
        {
            var includedAnswerLevelFeedback = false;

            if ((interaction.SupportedFeedbackTypes & InteractionFeedbackType.ByChoice) > 0)
            {
                foreach (var answer in Answers)
                {
                    if (string.IsNullOrEmpty(answer.ResponseText) == false)
                    {
                        includedAnswerLevelFeedback = true;
                        break;
                    }
                }
            }

            //ansewr level feedback
            if (includedAnswerLevelFeedback)
            {
                var choices = interaction.ChoiceShapes.AsReadOnly();
                var choiceAnswers = Answers.Where(a => string.IsNullOrEmpty(a.AnswerText.Trim()) == false).ToList();

                // Choices and non-blank answers are matched by index, which assumes one choice per
                // non-blank answer in the same order.
                for (var x = 0; x < choices.Count; x++)
                {
                    var answer = choiceAnswers[x];
                    var choice = choices[x];
                    if (string.IsNullOrEmpty(answer.ResponseText) == false)
                    {
                        choice.GetScoringDataInstance().ShowFeedback = true;
                    }
                }
                // Set between the two passes: ShowFeedback is turned on first for each choice that
                // has a response, and the response text is written afterwards.
                interaction.FeedbackType = InteractionFeedbackType.ByChoice;
                
                for (var x = 0; x < choices.Count; x++)
                {
                    var answer = choiceAnswers[x];
                    var choice = choices[x];
                    if (string.IsNullOrEmpty(answer.ResponseText) == false)
                    {
                        // Each choice's feedback subslide is found through its FeedbackGuid. If
                        // the subslide or its text box is missing, that choice is left without
                        // text and no error is raised.
                        var feedbackGuid = choice.GetScoringDataInstance().FeedbackGuid;
                        var subslide = interaction.GetSubSlide(feedbackGuid);
                        if (subslide != null)
                        {
                            var textBox = InteractionBase.GetSubSlideFeedbackTextBox(subslide);
                            if (textBox != null)
                            {
                                textBox.Text = answer.ResponseText;
                                textBox.Text = textBox.Text;
                            }
                        }
                    }
                }
            }
            else if (IncludeFeedbackText)
            {
                interaction.FeedbackType = InteractionFeedbackType.ByInteraction;
                interaction.CreateInteractionSubSlides();
            }
            else
            {
                interaction.FeedbackType = InteractionFeedbackType.None;
            }
        }
    }
}
