/*
 * Holds the question defaults a quiz manager can carry: points, attempts, shuffling, skipping and
 * feedback flags.
 */
namespace Zaldaren.DataModel.Storyline.Quiz
{
    [Schema("defaults")]
    public sealed class QuestionDefaultsModel : Design.CollectionItemModel
    {
        /// <summary>
        /// Defaults are 10 points and one attempt, with shuffling and graded feedback on and
        /// skipping and survey feedback off.
        /// </summary>
        [Schema("points")]
        public SimpleTypes.Int32Value PointsAwarded { get; set; } = 10;

        [Schema("attempts")]
        public SimpleTypes.Int32Value Attempts { get; set; } = 1;

        [Schema("shuffle")]
        public SimpleTypes.BooleanValue Shuffle { get; set; } = true;

        [Schema("allowSkip")]
        public SimpleTypes.BooleanValue AllowSkip { get; set; } = false;

        [Schema("gradFdbk")]
        public SimpleTypes.BooleanValue ShowFeedbackGraded { get; set; } = true;

        [Schema("survFdbk")]
        public SimpleTypes.BooleanValue ShowFeedbackSurvey { get; set; } = false;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionDefaultsModel>(deep);
        }
    }
}
