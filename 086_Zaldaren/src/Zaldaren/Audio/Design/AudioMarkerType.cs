/*
 * Names five marker kinds: the playhead, the two selection bounds, and slide and object markers.
 */
namespace Zaldaren.Audio.Design;

public enum AudioMarkerType
{
    Playhead,
    StartSelection,
    EndSelection,
    SlideMarker,
    ObjectMarker
}
