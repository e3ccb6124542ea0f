using System;
namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Backed by ulong so bits up to 55 fit. Default is Appearance | Text | Effects | Content,
    /// which is 0xF0000. None is bit 13 (0x2000), not zero, so it is tested like any other flag.
    /// </summary>
    [Flags]
    public enum PaintState : ulong
    {
        /// <summary>PaintState.Default is a composite of PaintState.Appearance, PaintState.Text,
        /// PaintState.Effects and PaintState.Content. You should NOT consider this value to be un-settable by a user since
        /// it has been set as such for convenience.  The user shall be allowed to instantiate
        /// a PaintState of any state, as long as they do not set the .Default value.</summary>
        Default = Appearance | Text | Effects | Content,

        Selected = 1 << 0,

        Grayed = 1 << 1,

        Disabled = 1 << 2,

        Checked = 1 << 3,

        /// <summary>Used in conjunction with LayerState.Print to indicate that we are now
        /// drawing the Image for full Print Quality instead of the on-screen view.</summary>
        Publish = 1 << 4,

        Background = 1 << 5,

        HotLight = 1 << 6,

        Handles = 1 << 7,

        NoOverlay = 1 << 8,

        Frame = 1 << 9,

        Drag = 1 << 10,

        Hidden = 1 << 11,

        Thumbnail = 1 << 12,

        /// <summary>Used to fool the LayerState checkers into thinking they should return
        /// NULL instead of the DefaultLayerStateValue if they do not find anything.</summary>
        None = 1 << 13,

        /// <summary>Used to indicate that the Layer is in an Active state and expects to paint
        /// the selection focus law on its outline.</summary>
        Focus = 1 << 14,

        Custom = 1 << 15,

        Appearance = 1 << 16,

        Text = 1 << 17,

        Effects = 1 << 18,

        Content = 1 << 19,

        Metafile = 1 << 20,

        Control = 1 << 21,

        Mask = 1 << 22,

        Theme = 1 << 23,

        Foreground = 1 << 24,

        Print = 1 << 25,

        EditText = 1 << 26,

        NoSpellCheck = 1 << 27,

        Hyperlink = 1 << 28,

        DisableZoom = 1 << 29,

        NoScale = 1 << 30,

        /// <summary>
        /// From bit 31 up the shift must be on 1UL. On int, 1 &lt;&lt; 31 is negative, and 1
        /// &lt;&lt; 32 wraps back to 1.
        /// </summary>
        Reflection = 1UL << 31,

        Preview = 1UL << 32,

        Highlight = 1UL << 33,

        NoRotation = 1UL << 34,

        NoState = 1UL << 35,

        Summary = 1UL << 36,

        Animations = 1UL << 37,

        Clipped = 1UL << 38,

        Locked = 1UL << 39,

        PaintToImage = 1UL << 40,

        UseGdi = 1UL << 41,

        PathEndPoint = 1UL << 42,

        PseudoSelected = 1UL << 43,

        Brighten = 1UL << 44,

        /// <summary>
        /// 1UL &lt;&lt; 45 is 0x2000_0000_0000.
        /// </summary>
        OpaqueMask = 1UL << 45,

        Design = 1UL << 46,

        ShowDefaultState = 1UL << 47,

        Correct = 1UL << 48,

        DoNotRenderSource = 1UL << 49,

        NoAppearance = 1UL << 50,

        Property = 1UL << 51,

        PropertyText = 1UL << 52,

        State = 1UL << 53,

        Alpha = 1UL << 54,

        /// <summary>
        /// Highest declared bit: 1UL &lt;&lt; 55 is 0x80_0000_0000_0000.
        /// </summary>
        Edit = 1UL << 55,

    }
}
