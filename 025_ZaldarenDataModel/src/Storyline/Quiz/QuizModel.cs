using System;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    /// <summary>
    /// A quiz: its questions, how it is passed and timed, its result slide and the variables
    /// (by guid) the player keeps its score in.
    /// </summary>
    [ChildElementInfo(typeof(QuestionIdListModel))]
    [ChildElementInfo(typeof(ResultQuestionDataListModel))]
    [Schema("quiz")]
    public class QuizModel : CollectionItemModel
    {
        [Schema("name")]
        public StringValue Name { get; set; } = (StringValue)string.Empty;

        [Schema("resultSlideG")]
        public GuidValue ResultSlideGuid { get; set; } = System.Guid.Empty;

        [Schema("resultsMode")]
        public EnumValue<QuizResultsMode> ResultsMode { get; set; } = QuizResultsMode.Questions;

        [Schema("mustPass")]
        public BooleanValue MustPass { get; set; } = (BooleanValue)true;

        /// <summary>
        /// The score in percent a learner needs to pass.
        /// </summary>
        [Schema("passScore")]
        public Int32Value PassingScore { get; set; } = (Int32Value)80;

        [Schema("timed")]
        public BooleanValue IsTimed { get; set; } = (BooleanValue)false;

        [Schema("timerMode")]
        public EnumValue<TimerMode> TimerMode { get; set; } = Enums.TimerMode.StartOnFirstInteraction;

        [Schema("timeLimit")]
        public TimeSpanValue TimeLimit { get; set; } = TimeSpan.Zero;

        [Schema("scoreViewedOnly")]
        public BooleanValue OnlyScoreViewedQuestions { get; set; } = (BooleanValue)false;

        [Schema("reviewShowCorrect")]
        public BooleanValue ShowCorrectIncorrectInReview { get; set; } = (BooleanValue)true;

        [Schema("reviewShowCorrectPassed")]
        public BooleanValue ShowCorrectIncorrectInReviewPassed { get; set; } = (BooleanValue)true;

        [Schema("reviewShowCorrectFailed")]
        public BooleanValue ShowCorrectIncorrectInReviewFailed { get; set; } = (BooleanValue)true;

        [Schema("reviewIncorrectOnly")]
        public BooleanValue ReviewIncorrectQuestionsOnly { get; set; } = (BooleanValue)false;

        [Schema("resetIncorrectOnly")]
        public BooleanValue ResetIncorrectQuestionsOnly { get; set; } = (BooleanValue)false;

        [Schema("passedG")]
        public GuidValue PassedGuid { get; set; } = System.Guid.Empty;

        [Schema("scorePtsG")]
        public GuidValue ScorePointsGuid { get; set; } = System.Guid.Empty;

        [Schema("scorePctG")]
        public GuidValue ScorePercentGuid { get; set; } = System.Guid.Empty;

        [Schema("passPtsG")]
        public GuidValue PassPointsGuid { get; set; } = System.Guid.Empty;

        [Schema("passPctG")]
        public GuidValue PassPercentGuid { get; set; } = System.Guid.Empty;

        [Schema("totalQuizzesG")]
        public GuidValue TotalQuizzesGuid { get; set; } = System.Guid.Empty;

        [Schema("passedQuizzesG")]
        public GuidValue PassedQuizzesGuid { get; set; } = System.Guid.Empty;

        [Schema("failedQuizzesG")]
        public GuidValue FailedQuizzesGuid { get; set; } = System.Guid.Empty;

        public QuestionIdListModel QuestionIds { get { return GetElement<QuestionIdListModel>(); } set { SetElement(value); } }

        public ResultQuestionDataListModel ResultsDataList { get { return GetElement<ResultQuestionDataListModel>(); } set { SetElement(value); } }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuizModel>(deep);
        }
    }
}
