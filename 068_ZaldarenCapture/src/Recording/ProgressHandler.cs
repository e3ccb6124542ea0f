/*
 * Progress callbacks: one takes a percent and optional user state, the other
 * ProgressCancelEventArgs.
 */
namespace Zaldaren.Capture.Recording;

public delegate void ProgressHandler(object sender, int percent, object? userState);
public delegate void ProgressCancelEventHandler(ProgressCancelEventArgs args);
