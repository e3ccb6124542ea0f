/*
 * Opens the closed captions editor under a parent window handle and returns its
 * ClosedCaptionsEditorReturnCode.
 */
namespace Zaldaren.Design.ClosedCaptions
{
    public interface IClosedCaptionsEditorLauncher
    {
        ClosedCaptionsEditorReturnCode Launch(nint parentWindowHandle, ClosedCaptionsEditorArguments arguments);
    }
}
