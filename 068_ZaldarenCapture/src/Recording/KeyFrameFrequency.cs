namespace Zaldaren.Capture.Recording;

/// <summary>
/// Determines the frequency of key frames when exporting video.
/// </summary>
public enum KeyFrameFrequency
{
    /// <summary>
    /// None is the default value. EverySecond sets a key frame interval of one second.
    /// </summary>
    None,
    EverySecond
}
