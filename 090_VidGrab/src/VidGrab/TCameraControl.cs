namespace VidGrab
{
    /// <summary>
    /// Specifies the type of camera control.
    /// </summary>
    public enum TCameraControl
    {
        /// <summary>
        /// To specify horizontal rotation type.
        /// </summary>
        cc_Pan,
        /// <summary>
        /// To specify vertical rotation type.
        /// </summary>
        cc_Tilt,
        /// <summary>
        /// To specify rotation along an imaginary axis along the lens.
        /// </summary>
        cc_Roll,
        /// <summary>
        /// To specify zooming relative to the lens.
        /// </summary>
        cc_Zoom,
        /// <summary>
        /// To specify exposure level.
        /// </summary>
        cc_Exposure,
        /// <summary>
        /// To specify opening of iris.
        /// </summary>
        cc_Iris,
        /// <summary>
        /// To specify focus level.
        /// </summary>
        cc_Focus
    };
}
