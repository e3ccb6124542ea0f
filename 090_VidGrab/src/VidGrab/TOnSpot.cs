namespace VidGrab
{
    /// <summary>
    /// TVideoProcAmpProperty is read-only variable. This enumeration specifies which property (such as Brightness, Contrast) is affected upon 'On The Spot' action.
    /// </summary>
    public enum TOnSpot
    {
        /// <summary>
        /// Brightness adjustment.
        /// </summary>
        os_Brightness,			
        /// <summary>
        /// Contrast adjustment.
        /// </summary>
        os_Contrast,				
        /// <summary>
        /// Hue adjustment (Not available for SVGA monitors).
        /// </summary>
        os_Hue,						
        /// <summary>
        /// Saturation adjustment (Not available for SVGA monitors).
        /// </summary>
        os_Saturation,				
        /// <summary>
        /// Sharpness adjustment (Not available in most cases).
        /// </summary>
        os_Sharpness,				
        /// <summary>
        /// Gamma adjustment.
        /// </summary>
        os_Gamma,					
        /// <summary>
        /// Cancels non-broadcast if any (ie ColorEnable = Off).
        /// </summary>
        os_NoColor,					
        /// <summary>
        /// Back Lighting Compensation.
        /// </summary>
        os_BackLightCompensation,	
        /// <summary>
        /// Gain Adjustment
        /// </summary>
        os_Gain						
    };
}
