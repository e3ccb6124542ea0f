/*
 * Names and script templates used to drive the video page. Placeholders marked {0} are filled in
 * with string.Format before the script runs.
 */
using Zaldaren.Design;

namespace Zaldaren.Video.Chromium;

internal static class Contract
{
	public const string VideoEventsCallbackName = "VideoEventsCallback";

	/// <summary>
	/// Worked out once, when the type is first used.
	/// </summary>
	public static readonly string HtmlFilePath = ChromiumHelper.GetFilePath("Video.html");

	/// <summary>
	/// The inserted value sits inside double quotes, so it becomes a script string literal.
	/// </summary>
	public const string LoadVideoJavaScript = "window.video.loadVideo(\"{0}\");";

	public const string PlayVideoJavaScript = "window.video.playVideo();";

	public const string PauseVideoJavaScript = "window.video.pauseVideo();";

	public const string SeekVideoJavaScript = "window.video.seekVideo({0});";

	public const string EnableBuiltInVideoControlsJavaScript = "window.video.enableBuiltInVideoControls();";

	/// <summary>
	/// Holds only the method name, without call parentheses, so the caller supplies the arguments.
	/// </summary>
	public const string InitializeExternalControlsMethod = "window.video.initializeExternalVideoControls";

	public const string SetVolumeJavaScript = "window.video.setVolume({0});";

	public const string SetPlayEventDelayMs = "window.video.setPlayEventDelayMs({0})";

	public const string SetResetAtEnd = "window.video.setResetAtEnd({0});";
}
