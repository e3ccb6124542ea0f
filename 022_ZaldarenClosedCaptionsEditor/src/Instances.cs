/*
 * Static values shared across the editor; the launcher sets EditorArguments before opening the
 * window.
 */
using Zaldaren.Design.ClosedCaptions;

namespace Zaldaren.ClosedCaptionsEditor;

public static class Instances
{
	public static IApplicationExecutionInfo ApplicationExecutionInfo { get; set; }

	public static ClosedCaptionsEditorArguments EditorArguments { get; set; }
}
