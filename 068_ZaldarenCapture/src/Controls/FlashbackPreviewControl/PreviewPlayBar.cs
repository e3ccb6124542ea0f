namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;


/// <summary>
/// Handler for a timer event between the play bar and preview host.
/// </summary>
public delegate void PreviewTimerHandler(object? sender, PreviewTimerEventArgs args);
