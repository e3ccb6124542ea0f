/*
 * Enumerates why a marker was selected, with fixed explicit values from 0 to 7.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

public enum MarkerSelectionReason
{
    MouseDown = 0,
    TriggerSelected = 1,
    MarkerSidePanelSelected = 2,
    MarkerDeleted = 3,
    MarkerDuplicated = 4,
    ModeChanged = 5,
    UI = 6,
    Keyboard = 7,
}
