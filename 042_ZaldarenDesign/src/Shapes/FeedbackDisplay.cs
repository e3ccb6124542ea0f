/*
 * Whether feedback is shown in a window or on a slide.
 */
namespace Zaldaren.Design.Shapes
{
    public enum FeedbackDisplay
    {
        Window,
        Slide
    }
}
