using System;
namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Backed by ulong, so bits up to 63 fit. Default is Appearance | Text | Effects | Content,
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
        /// 1UL &lt;&lt; 55 is 0x80_0000_0000_0000.
        /// </summary>
        Edit = 1UL << 55,

        // The members below are the states that this version's callers name beyond the bits above.
        // A name that means a state above stands for it.
        Hover = HotLight,

        MouseOver = HotLight,

        Printing = Print,

        Invisible = Hidden,

        Editing = Edit,

        Export = Publish,

        ThumbnailImage = Thumbnail,

        ExportingThumbnail = Thumbnail,

        IsThumbnailGenerator = Thumbnail,

        ForPublish = Publish,

        // No state at all, for a state that is added to others.
        NotSet = 0,

        Null = 0,

        // States that callers both set and read, each on a bit of its own.
        Slide = 1UL << 56,

        NoInlineEdit = 1UL << 57,

        ExportVector = 1UL << 58,

        CALLBACK1 = 1UL << 59,

        DrawToLayer = 1UL << 60,

        ColorFillActive = 1UL << 61,

        /// <summary>
        /// States that callers set or hand on and that no layer of this version reads. A ulong has no
        /// bit left for each, so they share bit 63, which no layer tests.
        /// </summary>
        AlternateText = 1UL << 63,

        CaptureAlternate = 1UL << 63,

        ClipRectangle = 1UL << 63,

        Container = 1UL << 63,

        Decorative = 1UL << 63,

        DefaultBorder = 1UL << 63,

        Desktop = 1UL << 63,

        DisableShadowRamping = 1UL << 63,

        DisableSmoothingMode = 1UL << 63,

        DoNotCountAgainstExecCount = 1UL << 63,

        DontPrintBorder = 1UL << 63,

        DrawBase = 1UL << 63,

        DrawBaseWithgOutAnimations = 1UL << 63,

        DrawCompact = 1UL << 63,

        DrawFeedback = 1UL << 63,

        DrawMetafile = 1UL << 63,

        DrawMetafileLowRes = 1UL << 63,

        DrawText = 1UL << 63,

        DrawVectored = 1UL << 63,

        Emphasize2 = 1UL << 63,

        ExitingObject = 1UL << 63,

        ExportEmf = 1UL << 63,

        ExportImage = 1UL << 63,

        ExportPictureSource = 1UL << 63,

        ExportPlayer = 1UL << 63,

        ExportVectorData = 1UL << 63,

        ExportVectorNoMask = 1UL << 63,

        ExportingBackground = 1UL << 63,

        ExportingNoPlayerBackground = 1UL << 63,

        ForceBitmapPaint = 1UL << 63,

        ForceInScrubbing = 1UL << 63,

        Global = 1UL << 63,

        HideRightToLeft = 1UL << 63,

        HighQuality = 1UL << 63,

        HotZone = 1UL << 63,

        HotZone2 = 1UL << 63,

        IgnoreAlwaysPrintVector = 1UL << 63,

        InBackgroundThread = 1UL << 63,

        Interactive = 1UL << 63,

        InvisibleElements = 1UL << 63,

        IsPublishing = 1UL << 63,

        IsTextPrimitive = 1UL << 63,

        Label = 1UL << 63,

        LeavingObject = 1UL << 63,

        Media = 1UL << 63,

        Media_Swf = 1UL << 63,

        NoFillOrLine = 1UL << 63,

        NoScriptManagementNecessary = 1UL << 63,

        NoShadow = 1UL << 63,

        OnDraw = 1UL << 63,

        OnlyFirstLayer = 1UL << 63,

        PaintCropping = 1UL << 63,

        PreserveTransform = 1UL << 63,

        PreviewInsert = 1UL << 63,

        ProjectThumbnailMask = 1UL << 63,

        PublishFontEmbeddingNoScript = 1UL << 63,

        Published = 1UL << 63,

        Question = 1UL << 63,

        RawTextData = 1UL << 63,

        SelectedShapeEditing = 1UL << 63,

        ShowBadge = 1UL << 63,

        ShowSurveyResults = 1UL << 63,

        SimpleMaskRectangle = 1UL << 63,

        SkipCustomPaint = 1UL << 63,

        SkipEmbedded = 1UL << 63,

        SkipImPadding = 1UL << 63,

        SmallButtonMask = 1UL << 63,

        States = 1UL << 63,

        StaticScale = 1UL << 63,

        TextEditorClipMask = 1UL << 63,

        ThemePickerman = 1UL << 63,

        TransparentFill = 1UL << 63,

        TwoPassInkSpaceAlignment = 1UL << 63,

        UpdateText = 1UL << 63,

        UseBackgroundColor = 1UL << 63,

        UseIntrinsicColors = 1UL << 63,

        /// <summary>
        /// States that layers read (or clear) and that no caller of this version sets. They share bit
        /// 62, which nothing sets, so each reads as not set.
        /// </summary>
        ActiveState = 1UL << 62,

        Adorner = 1UL << 62,

        AdornerHidden = 1UL << 62,

        AdornersOnly = 1UL << 62,

        Alternate = 1UL << 62,

        AnyEvent = 1UL << 62,

        AnySize = 1UL << 62,

        Aspecteditor = 1UL << 62,

        BEGINACTION = 1UL << 62,

        Baking = 1UL << 62,

        BoundingAreOpaque = 1UL << 62,

        Bounds = 1UL << 62,

        ButtonDown = 1UL << 62,

        ClickOnly = 1UL << 62,

        ContextMenu = 1UL << 62,

        DescribePicture = 1UL << 62,

        DesignTime = 1UL << 62,

        Down = 1UL << 62,

        DragRectangles = 1UL << 62,

        DrawAsShape = 1UL << 62,

        DrawForThumbnailAnimation = 1UL << 62,

        DrawingProcess = 1UL << 62,

        DroppingShape = 1UL << 62,

        EditMode = 1UL << 62,

        Erase = 1UL << 62,

        Examine = 1UL << 62,

        ExportingTemplateThumbnail = 1UL << 62,

        Fast = 1UL << 62,

        ForceAdornersOnly = 1UL << 62,

        ForceShowChildImages = 1UL << 62,

        GetStarted = 1UL << 62,

        HidePanelFrame = 1UL << 62,

        INNERSHADOW = 1UL << 62,

        Inactive = 1UL << 62,

        InlineEditing = 1UL << 62,

        InteractionsAlways = 1UL << 62,

        Layout = 1UL << 62,

        Line = 1UL << 62,

        MetaMaskPaint = 1UL << 62,

        MouseButtonDown = 1UL << 62,

        MousePaint = 1UL << 62,

        NoBitmapBorrow = 1UL << 62,

        NoWatermark = 1UL << 62,

        OnCustomPaintPass = 1UL << 62,

        Overlay = 1UL << 62,

        PaintAsBitmap = 1UL << 62,

        PaintImage = 1UL << 62,

        Parent = 1UL << 62,

        PlusClickable = 1UL << 62,

        PreRender = 1UL << 62,

        PreparingForSwing = 1UL << 62,

        Pressed = 1UL << 62,

        PrintPreview = 1UL << 62,

        PrintTabOrder = 1UL << 62,

        RecordPublisherProperties = 1UL << 62,

        RenderTitleThumbnailPlaceholders = 1UL << 62,

        RequestFakePlayerLayerRepaint = 1UL << 62,

        Runtime = 1UL << 62,

        ScaledOut = 1UL << 62,

        Scrubbing = 1UL << 62,

        Selecting = 1UL << 62,

        SettingsImage = 1UL << 62,

        Shape = 1UL << 62,

        ShapeRenderMask = 1UL << 62,

        ShapeRotate = 1UL << 62,

        SimpleOutline = 1UL << 62,

        Snap = 1UL << 62,

        StrokeEditing = 1UL << 62,

        TIMELINE = 1UL << 62,

        Themeediting = 1UL << 62,

        ThumbnailRequired = 1UL << 62,

        TimelineCollapsed = 1UL << 62,

        Transform = 1UL << 62,

        TrueHitTest = 1UL << 62,


    }
}
