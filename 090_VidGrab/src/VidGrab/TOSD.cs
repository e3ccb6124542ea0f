namespace VidGrab
{
    /// <summary>
    /// To specify which types of elements to support regarding OSD configuration.
    /// </summary>
    public enum TOSD
    {
        /// <summary>
        /// Bleching level. This is in effect even when NetStreamingState is nss_Playing.
        /// </summary>
        ot_BlechPercentage,
        /// <summary>
        /// To specify format using Unicode char array.
        /// </summary>
        ot_OSDString, 
        /// <summary>
        /// To specify text degree of OSD string. This is in effect even when NetStreamingState is nss_Playing.
        /// </summary>
        ot_caDegree, 
        /// <summary>
        /// To specify ctTop, ctCenter, or ctBottom.  This is in effect even when NetStreamingState is nss_Playing.
        /// </summary>
        ot_TextVerticalAlign, 
        /// <summary>
        /// To specify taLeftJustify, taRightJustify, or taCenter. This is in effect even when NetStreamingState is nss_Playing.
        /// </summary>
        ot_TextHorizonalAlign, 
        /// <summary>
        /// To specify text-breaking interval between lines. It depends on total number of line and other settings such as TextHeight (font size), ScrollingEnable, and AllowDownwardMove.
        /// </summary>
        ot_VirtualLines, 
        /// <summary>
        /// To specify the size of scrolling step.
        /// </summary>
        ot_ScrollingPixel, 
        /// <summary>
        /// To allow scrolling up.
        /// </summary>
        ot_UpwardScrollingEnable, 
        /// <summary>
        /// To allow scrolling down.
        /// </summary>
        ot_DownwardScrollingEnable, 
        /// <summary>
        /// To allow scrolling in any direction.
        /// </summary>
        ot_AutoScrollingEnable, 
        /// <summary>
        /// To stop scrolling at the start or end of particular direction scrolling, restoring the area to its initial state.
        /// </summary>
        ot_AutoDeascrolling, 
        /// <summary>
        /// Represents the leftmost position of the text area. 
        /// </summary>
        ot_TextCordinateLeft, 
        /// <summary>
        /// Represents the topmost position of the text area.
        /// </summary>
        ot_TextCordinateTop, 
        /// <summary>
        /// Represents the rightmost position of the text area. In windowed mode, there is a problem that width parameter exceeds the limit set by the monitor resolution and creates error. Make sure that the parameter doesn't exceed (screen resolution width) - (Left parameter). For example, if the monitor resolution is 1024x768, you must check, then, Width + Left &lt;= 1024, Height + Top &lt;= 768 all the time.
        /// </summary>
        ot_TextCordinateRight, 
        /// <summary>
        /// Represents the bottom position of the text area.
        /// </summary>
        ot_TextCordinateBottom, 
        /// <summary>
        /// This size is in effect only when NetStreamingState is nss_Playing. Use it for scrolling video windows.
        /// </summary>
        ot_TextCordinateAlignBottom,
        /// <summary>
        /// To specify the left adjustment of the video inside the player window. May not work in FullScreen mode.
        /// </summary>
        ot_VideoAreaCordinateLeft, 
        /// <summary>
        /// To specify the top adjustment of the video inside the player window. May not work in FullScreen mode.
        /// </summary>
        ot_VideoAreaCordinateTop, 
        /// <summary>
        /// To specify the adjusted width of the video inside the player window. May not work in FullScreen mode.
        /// </summary>
        ot_VideoAreaCordinateWidth, 
        /// <summary>
        /// To specify the adjusted height of the video inside the player window. May not work in FullScreen mode.
        /// </summary>
        ot_VideoAreaCordinateHeight
    };
}
