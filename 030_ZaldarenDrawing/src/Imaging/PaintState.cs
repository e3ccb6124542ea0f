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

        // States that callers both set and read, each on a bit of its own.
        Slide = 1UL << 56,

        NoInlineEdit = 1UL << 57,

        ExportVector = 1UL << 58,

        CALLBACK1 = 1UL << 59,

        DrawToLayer = 1UL << 60,

        ColorFillActive = 1UL << 61,

        /// <summary>
        /// States that callers set or hand on and that no layer of this version reads. A ulong has no
        /// bit left for each, so they share bit 62, which no layer tests.
        /// </summary>
        AlternateText = 1UL << 62,

        CaptureAlternate = 1UL << 62,

        ClipRectangle = 1UL << 62,

        Container = 1UL << 62,

        Decorative = 1UL << 62,

        DefaultBorder = 1UL << 62,

        Desktop = 1UL << 62,

        DisableShadowRamping = 1UL << 62,

        DisableSmoothingMode = 1UL << 62,

        DoNotCountAgainstExecCount = 1UL << 62,

        DontPrintBorder = 1UL << 62,

        DrawBase = 1UL << 62,

        DrawBaseWithgOutAnimations = 1UL << 62,

        DrawCompact = 1UL << 62,

        DrawFeedback = 1UL << 62,

        DrawMetafile = 1UL << 62,

        DrawMetafileLowRes = 1UL << 62,

        DrawText = 1UL << 62,

        DrawVectored = 1UL << 62,

        Emphasize2 = 1UL << 62,

        ExitingObject = 1UL << 62,

        ExportEmf = 1UL << 62,

        ExportImage = 1UL << 62,

        ExportPictureSource = 1UL << 62,

        ExportPlayer = 1UL << 62,

        ExportVectorData = 1UL << 62,

        ExportVectorNoMask = 1UL << 62,

        ExportingBackground = 1UL << 62,

        ExportingNoPlayerBackground = 1UL << 62,

        ForceBitmapPaint = 1UL << 62,

        ForceInScrubbing = 1UL << 62,

        Global = 1UL << 62,

        HideRightToLeft = 1UL << 62,

        HighQuality = 1UL << 62,

        HotZone = 1UL << 62,

        HotZone2 = 1UL << 62,

        IgnoreAlwaysPrintVector = 1UL << 62,

        InBackgroundThread = 1UL << 62,

        Interactive = 1UL << 62,

        InvisibleElements = 1UL << 62,

        IsPublishing = 1UL << 62,

        IsTextPrimitive = 1UL << 62,

        Label = 1UL << 62,

        LeavingObject = 1UL << 62,

        Media = 1UL << 62,

        Media_Swf = 1UL << 62,

        NoFillOrLine = 1UL << 62,

        NoScriptManagementNecessary = 1UL << 62,

        NoShadow = 1UL << 62,

        NotSet = 1UL << 62,

        Null = 1UL << 62,

        OnDraw = 1UL << 62,

        OnlyFirstLayer = 1UL << 62,

        PaintCropping = 1UL << 62,

        PreserveTransform = 1UL << 62,

        PreviewInsert = 1UL << 62,

        ProjectThumbnailMask = 1UL << 62,

        PublishFontEmbeddingNoScript = 1UL << 62,

        Published = 1UL << 62,

        Question = 1UL << 62,

        RawTextData = 1UL << 62,

        SelectedShapeEditing = 1UL << 62,

        ShowBadge = 1UL << 62,

        ShowSurveyResults = 1UL << 62,

        SimpleMaskRectangle = 1UL << 62,

        SkipCustomPaint = 1UL << 62,

        SkipEmbedded = 1UL << 62,

        SkipImPadding = 1UL << 62,

        SmallButtonMask = 1UL << 62,

        States = 1UL << 62,

        StaticScale = 1UL << 62,

        TextEditorClipMask = 1UL << 62,

        ThemePickerman = 1UL << 62,

        TransparentFill = 1UL << 62,

        TwoPassInkSpaceAlignment = 1UL << 62,

        UpdateText = 1UL << 62,

        UseBackgroundColor = 1UL << 62,

        UseIntrinsicColors = 1UL << 62,

        /// <summary>
        /// States that layers read (or clear) and that no caller of this version sets. They share bit
        /// 63, which nothing sets, so each reads as not set.
        /// </summary>
        ActiveState = 1UL << 63,

        Adorner = 1UL << 63,

        AdornerHidden = 1UL << 63,

        AdornersOnly = 1UL << 63,

        Alternate = 1UL << 63,

        AnyEvent = 1UL << 63,

        AnySize = 1UL << 63,

        Aspecteditor = 1UL << 63,

        BEGINACTION = 1UL << 63,

        Baking = 1UL << 63,

        BoundingAreOpaque = 1UL << 63,

        Bounds = 1UL << 63,

        ButtonDown = 1UL << 63,

        ClickOnly = 1UL << 63,

        ContextMenu = 1UL << 63,

        DescribePicture = 1UL << 63,

        DesignTime = 1UL << 63,

        Down = 1UL << 63,

        DragRectangles = 1UL << 63,

        DrawAsShape = 1UL << 63,

        DrawForThumbnailAnimation = 1UL << 63,

        DrawingProcess = 1UL << 63,

        DroppingShape = 1UL << 63,

        EditMode = 1UL << 63,

        Erase = 1UL << 63,

        Examine = 1UL << 63,

        ExportingTemplateThumbnail = 1UL << 63,

        Fast = 1UL << 63,

        ForceAdornersOnly = 1UL << 63,

        ForceShowChildImages = 1UL << 63,

        GetStarted = 1UL << 63,

        HidePanelFrame = 1UL << 63,

        INNERSHADOW = 1UL << 63,

        Inactive = 1UL << 63,

        InlineEditing = 1UL << 63,

        InteractionsAlways = 1UL << 63,

        Layout = 1UL << 63,

        Line = 1UL << 63,

        MetaMaskPaint = 1UL << 63,

        MouseButtonDown = 1UL << 63,

        MousePaint = 1UL << 63,

        NoBitmapBorrow = 1UL << 63,

        NoWatermark = 1UL << 63,

        OnCustomPaintPass = 1UL << 63,

        Overlay = 1UL << 63,

        PaintAsBitmap = 1UL << 63,

        PaintImage = 1UL << 63,

        Parent = 1UL << 63,

        PlusClickable = 1UL << 63,

        PreRender = 1UL << 63,

        PreparingForSwing = 1UL << 63,

        Pressed = 1UL << 63,

        PrintPreview = 1UL << 63,

        PrintTabOrder = 1UL << 63,

        RecordPublisherProperties = 1UL << 63,

        RenderTitleThumbnailPlaceholders = 1UL << 63,

        RequestFakePlayerLayerRepaint = 1UL << 63,

        Runtime = 1UL << 63,

        ScaledOut = 1UL << 63,

        Scrubbing = 1UL << 63,

        Selecting = 1UL << 63,

        SettingsImage = 1UL << 63,

        Shape = 1UL << 63,

        ShapeRenderMask = 1UL << 63,

        ShapeRotate = 1UL << 63,

        SimpleOutline = 1UL << 63,

        Snap = 1UL << 63,

        StrokeEditing = 1UL << 63,

        TIMELINE = 1UL << 63,

        Themeediting = 1UL << 63,

        ThumbnailRequired = 1UL << 63,

        TimelineCollapsed = 1UL << 63,

        Transform = 1UL << 63,

        TrueHitTest = 1UL << 63,


    }
}
