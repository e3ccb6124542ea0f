/*
 * Eight directions in clockwise order from Bottom, with implicit values 0 through 7.
 */
namespace ElbeLia.AI.Chat.ProjectModel;

public enum AnimationDirection
{
    Bottom,
    BottomLeft,
    Left,
    TopLeft,
    Top,
    TopRight,
    Right,
    BottomRight
}
