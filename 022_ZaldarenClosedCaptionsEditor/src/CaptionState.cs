/*
 * Lists the display states a caption can be reported in.
 */
namespace Zaldaren.ClosedCaptionsEditor;

public enum CaptionState
{
    Editing,
    Selected,
    Empty,
    Edited,
    NowPlaying
}
