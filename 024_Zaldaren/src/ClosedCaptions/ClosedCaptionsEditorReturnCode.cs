/*
 * Lists the outcomes a closed-captions editor can report: cancel, saved, cleared or error.
 */
namespace Zaldaren.ClosedCaptions;

public enum ClosedCaptionsEditorReturnCode
{
    Cancel = -1,
    Saved = 0,
    Cleared = 1,
    Error = 0x2
}
