/*
 * Holds a slide transition type and optional duration in milliseconds, set directly or copied from
 * a transition's type and default duration.
 */
using System.ComponentModel;
using Zaldaren.Design.Transitions;

namespace ElbeLia.AI.Chat.ProjectModel;

internal sealed class SlideTransitionModel
{
    [Description("The type of slide transition")]
    public SlideTransition SlideTransition { get; init; }

    [Description("The duration of the transition in milliseconds")]
    public float? DurationMilliseconds { get; init; }

    public SlideTransitionModel()
    {
    }

    public SlideTransitionModel(ITransition transition)
    {
        SlideTransition = transition.SlideTransition;
        // Casting through int drops any fractional milliseconds, so a default duration of 250.6 ms
        // is stored as 250.
        DurationMilliseconds = (float)(int)transition.DefaultDuration.TotalMilliseconds;
    }
}
