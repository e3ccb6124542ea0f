/*
 * Records where a mouse start position came from: none, not set, set by the user, or taken from
 * the previous slide.
 */
namespace ElbeLia.Shapes;

public enum MouseStartPositionState
{
    None,
    NotSet,
    UserSet,
    FromPreviousSlide
}
