/*
 * Which feedback thumb, if either, the pointer is over; None is zero.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

internal enum FeedbackHoverSide
{
    None = 0,
    ThumbsUp = 1,
    ThumbsDown = 2
}
