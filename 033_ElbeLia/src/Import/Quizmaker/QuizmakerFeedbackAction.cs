/*
 * Settable data for a Quizmaker feedback action: a verb plus a URL and a slide id.
 */
namespace ElbeLia.Import.Quizmaker
{
    public sealed class QuizmakerFeedbackAction
    {
        public QuizmakerFeedbackActionVerb Verb { get; set; }

        public string URL { get; set; }

        public int SlideId { get; set; }
    }
}
