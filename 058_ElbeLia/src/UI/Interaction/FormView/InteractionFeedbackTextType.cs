/*
 * Lists five interaction feedback text kinds, from correct through review.
 */
namespace ElbeLia.UI.Interaction.FormView
{
    public enum InteractionFeedbackTextType
    {
        correct,
        incorrect,
        survey,
        tryagain,
        review
    }
}
