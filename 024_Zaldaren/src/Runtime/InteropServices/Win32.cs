namespace Zaldaren.Runtime.InteropServices
{
    using System;

    /// <summary>
    /// Values mirror the Windows thumbnail alpha-type constants and must keep these numbers to stay
    /// valid across interop.
    /// </summary>
    public enum WTS_ALPHATYPE
    {
        WTSAT_UNKNOWN = 0,
        WTSAT_RGB = 1,
        WTSAT_ARGB = 2,
    }

    /// <summary>
    /// Bit flags. WTS_DEFAULT is zero, so HasFlag(WTS_DEFAULT) is always true, and testing for "no
    /// flags" needs a comparison with zero.
    /// </summary>
    [Flags]
    public enum WTS_CACHEFLAGS
    {
        WTS_DEFAULT = 0x00000000,
        WTS_LOWQUALITY = 0x00000001,
        WTS_CACHED = 0x00000002
    }

    /// <summary>
    /// WTS_EXTRACT is zero and means no option is set. Combine the others with |, e.g.
    /// WTS_INCACHEONLY | WTS_EXTRACTDONOTCACHE is 0x21.
    /// </summary>
    [Flags]
    public enum WTS_FLAGS
    {
        WTS_EXTRACT = 0x00000000,          // Extract thumbnail image
        WTS_INCACHEONLY = 0x00000001,          // Obtain thumbnail from the Windows cache only
        WTS_FASTEXTRACT = 0x00000002,          // Obtain simple image thumbnail for items that support IFilter (ignored otherwise)
        WTS_FORCEEXTRACTION = 0x00000004,          // Obtain and cache new thumbnail (if missing only)
        WTS_SLOWRECLAIM = 0x00000008,          // Reclaim space used by the thumbnail cache (ignored)
        WTS_EXTRACTDONOTCACHE = 0x00000020,          // Do not cache thumbnail
    }

    /// <summary>
    /// Matches the native window-procedure signature. A delegate handed to native code must stay
    /// referenced, or the garbage collector can reclaim it while native code still calls it.
    /// </summary>
    public delegate IntPtr Win32WndProc(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    public enum WindowParts
    {
        /// <summary>
        /// Filler takes 0, so Caption is 1 and each later member is one more, e.g. CloseButton is
        /// 18, in line with the Windows visual-styles window part ids. Reordering or inserting
        /// members shifts every later value.
        /// </summary>
        Filler = 0,
        /// <summary>
        /// The caption
        /// </summary>
        Caption,
        /// <summary>
        /// The small caption
        /// </summary>
        SmallCaption,
        /// <summary>
        /// The minimum caption
        /// </summary>
        MinCaption,
        /// <summary>
        /// The small minimum caption
        /// </summary>
        SmallMinCaption,
        /// <summary>
        /// The maximum caption
        /// </summary>
        MaxCaption,
        /// <summary>
        /// The small maximum caption
        /// </summary>
        SmallMaxCaption,
        /// <summary>
        /// The frame left
        /// </summary>
        FrameLeft,
        /// <summary>
        /// The frame right
        /// </summary>
        FrameRight,
        /// <summary>
        /// The frame bottom
        /// </summary>
        FrameBottom,
        /// <summary>
        /// The small frame left
        /// </summary>
        SmallFrameLeft,
        /// <summary>
        /// The small frame right
        /// </summary>
        SmallFrameRight,
        /// <summary>
        /// The small frame bottom
        /// </summary>
        SmallFrameBottom,
        /// <summary>
        /// The system button
        /// </summary>
        SysButton,
        /// <summary>
        /// The MDI system button
        /// </summary>
        MDISysButton,
        /// <summary>
        /// The minimum button
        /// </summary>
        MinButton,
        /// <summary>
        /// The MDI minimum button
        /// </summary>
        MDIMinButton,
        /// <summary>
        /// The maximum button
        /// </summary>
        MaxButton,
        /// <summary>
        /// The close button
        /// </summary>
        CloseButton,
        /// <summary>
        /// The small close button
        /// </summary>
        SmallCloseButton,
        /// <summary>
        /// The MDI close button
        /// </summary>
        MDICloseButton,
        /// <summary>
        /// The restore button
        /// </summary>
        RestoreButton,
        /// <summary>
        /// The MDI restore button
        /// </summary>
        MDIRestoreButton,
        /// <summary>
        /// The help button
        /// </summary>
        HelpButton,
        /// <summary>
        /// The MDI help button
        /// </summary>
        MDIHelpButton,
        /// <summary>
        /// The horizontal scroll
        /// </summary>
        HorzScroll,
        /// <summary>
        /// The horizontal thumb
        /// </summary>
        HorzThumb,
        /// <summary>
        /// The vertical scroll
        /// </summary>
        VertScroll,
        /// <summary>
        /// The vertical thumb
        /// </summary>
        VertThumb,
        /// <summary>
        /// The dialog
        /// </summary>
        Dialog,
        /// <summary>
        /// The caption sizing template
        /// </summary>
        CaptionSizingTemplate,
        /// <summary>
        /// The small caption sizing template
        /// </summary>
        SmallCaptionSizingTemplate,
        /// <summary>
        /// The frame left sizing template
        /// </summary>
        FrameLeftSizingTemplate,
        /// <summary>
        /// The small frame left sizing template
        /// </summary>
        SmallFrameLeftSizingTemplate,
        /// <summary>
        /// The frame right sizing tempate
        /// </summary>
        FrameRightSizingTempate,
        /// <summary>
        /// The small frame right sizing template
        /// </summary>
        SmallFrameRightSizingTemplate,
        /// <summary>
        /// The frame bottom sizing template
        /// </summary>
        FrameBottomSizingTemplate,
        /// <summary>
        /// The small frame bottom sizing template
        /// </summary>
        SmallFrameBottomSizingTemplate
    }
}
