namespace ElbeLia.ScreenRecorder2;

/// <summary>
///     The course chosen in the import window.
/// </summary>
/// <param name="Action">The course the user chose.</param>
/// <param name="Choice">The destination and naming selected for importing.</param>
/// <param name="RecordAgain">
///     <c>true</c> when the user chose to record another, so the caller should begin a new capture;
///     <c>false</c> when it chose to leave.
/// </param>
sealed record ScreenRecorder2ImportDecision(ScreenRecorder2ImportAction Action, ScreenRecorder2ImportChoice Choice, bool RecordAgain = false);
