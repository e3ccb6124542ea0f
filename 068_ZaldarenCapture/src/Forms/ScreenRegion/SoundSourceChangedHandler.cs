using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// Event raised when another sound source is chosen in the recording controls.
/// </summary>
/// <param name="source">The sound source chosen</param>
public delegate void SoundSourceChangedHandler(SoundSource source);
