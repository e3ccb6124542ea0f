/*
 * Defines a text box bound to a feedback slide type, with a flag marking it as a title.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace ElbeLia.Shapes
{
    public interface IFeedbackTextBoxShape : ITextBox
    {
        FeedbackSlideType SlideType { get; set; }

        bool IsTitle { get; set; }
    }
}
