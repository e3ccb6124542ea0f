namespace Zaldaren.Capture.Forms.ScreenRegion;



/// <summary>
/// Capture area has changed, notify any subscribers.
/// </summary>
public delegate void CaptureAreaChangedHandler(object? sender, CaptureAreaChangedEventArgs args);
