namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// A webcam setting: the picture settings (DirectShow's video proc amp) and the camera
    /// controls, in DirectShow's order.
    /// </summary>
    public enum VideoAdjustment
    {
        Brightness,
        Contrast,
        Hue,
        Saturation,
        Sharpness,
        Gamma,
        ColorEnable,
        WhiteBalance,
        BacklightCompensation,
        Gain,
        Pan,
        Tilt,
        Roll,
        Zoom,
        Exposure,
        Iris,
        Focus,
    }
}
