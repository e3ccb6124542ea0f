using Zaldaren.Design;

namespace ElbeLia.ScreenRecorder2;

/// <summary>
///     The destination and naming selected in the import window before the recording is committed to the project.
/// </summary>
/// <param name="RecordingName">Recording name supplied by the user.</param>
/// <param name="Destination">Import destination selected by the user.</param>
/// <param name="Scene">Scene selected by the user, if any.</param>
/// <param name="NewSceneName">Scene name requested by the user, if any.</param>
sealed record ScreenRecorder2ImportChoice(string RecordingName, ScreenRecorder2ImportDestination Destination, IScene? Scene = null, string? NewSceneName = null);
