/*
 * Enumerations and one string constant for pictures, media playback, quiz results, branching,
 * shadows, transitions and shape state. Where a member has XmlEnum, XmlSerializer reads and writes
 * that short token (for example "clk" for PlayMovie.WhenClicked) instead of the member name.
 * Members without it are written by their own name. Other attributes attach values to members,
 * such as contrast steps, recolor kinds with theme colours, or shadow preset numbers.
 * LocalizableDescription names a description type for an enum, either as a Type or as an
 * assembly-qualified string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Doubles;
using ElbeLia.Quiz;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Members carry contrast steps of 10 from 40 down to -40, with Normal at 0. Default and Custom
    /// sit outside that scale.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureContrast
    {
        /// <summary>
        /// Default's int.MaxValue can never equal any of the preset steps, which run only from -40
        /// to 40.
        /// </summary>
        [PictureContrast(int.MaxValue)] Default,
        /// <summary>
        /// Custom carries no PictureContrast attribute, so an attribute lookup on it finds nothing.
        /// </summary>
        Custom,
        [PictureContrast(40)] Increase40,
        [PictureContrast(30)] Increase30,
        [PictureContrast(20)] Increase20,
        [PictureContrast(10)] Increase10,
        [PictureContrast(0)] Normal,
        [PictureContrast(-10)] Decrease10,
        [PictureContrast(-20)] Decrease20,
        [PictureContrast(-30)] Decrease30,
        [PictureContrast(-40)] Decrease40
    }

    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureRecolor
    {
        /// <summary>
        /// Default, Custom and Darken carry no PictureRecolor attribute; every other member does.
        /// </summary>
        Default,
        Custom,
        [PictureRecolor(PictureRecolorType.None)] None,
        /// <summary>
        /// The four colour presets give only a PictureRecolorType and no theme colour, unlike the
        /// Dark and Light presets below.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Color)] Grayscale,
        [PictureRecolor(PictureRecolorType.Color)] Sepia,
        [PictureRecolor(PictureRecolorType.Color)] Washout,
        [PictureRecolor(PictureRecolorType.Color)] BlackAndWhite,
        /// <summary>
        /// Each Dark preset pairs with one theme colour. The Background entries use Dark2, and
        /// AccentN uses AccentN.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Dark2)] BackgroundDark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent1)] Accent1Dark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent2)] Accent2Dark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent3)] Accent3Dark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent4)] Accent4Dark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent5)] Accent5Dark,
        [PictureRecolor(PictureRecolorType.Dark, ThemeColorType.Accent6)] Accent6Dark,
        /// <summary>
        /// The Light presets repeat the Dark presets' theme colours in the same order, differing
        /// only in PictureRecolorType.
        /// </summary>
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Dark2)] BackgroundLight,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent1)] Accent1Light,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent2)] Accent2Light,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent3)] Accent3Light,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent4)] Accent4Light,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent5)] Accent5Light,
        [PictureRecolor(PictureRecolorType.Light, ThemeColorType.Accent6)] Accent6Light,
        /// <summary>Darkened to half brightness (how a hidden picture is painted); no gallery offers it.</summary>
        Darken,
    }

    /// <summary>
    /// The PictureRecolor attributes in this file use None, Color, Dark and Light; none of them
    /// uses Custom.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureRecolorType
    {
        Custom,
        None,
        Color,
        Dark,
        Light
    }

    /// <summary>
    /// Uses the same -40 to 40 steps as PictureContrast, but the first member is None with no
    /// attribute instead of Default with int.MaxValue.
    /// </summary>
    [LocalizableDescription(typeof(PictureInfo))]
    public enum PictureStyleType
    {
        None,
        Custom,
        [PictureStyleType(40)] Increase40,
        [PictureStyleType(30)] Increase30,
        [PictureStyleType(20)] Increase20,
        [PictureStyleType(10)] Increase10,
        [PictureStyleType(0)] Normal,
        [PictureStyleType(-10)] Decrease10,
        [PictureStyleType(-20)] Decrease20,
        [PictureStyleType(-30)] Decrease30,
        [PictureStyleType(-40)] Decrease40
    }

    public static class PlaceholderSubType
    {
        /// <summary>
        /// Being const, this string is copied into calling assemblies when they compile, so
        /// changing it requires those callers to be rebuilt.
        /// </summary>
        public const string Button = "Button";
    }

    /// <summary>
    /// The description type is given as a string, so the compiler does not check that it exists,
    /// and renaming that type is not caught at build time.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.PlayMovieInfo, Zaldaren.Design")]
    public enum PlayMovie
    {
        /// <summary>
        /// These tokens are what saved XML contains. Changing one makes XmlSerializer reject files
        /// written with the old token.
        /// </summary>
        [XmlEnum("cust")] Custom,
        [XmlEnum("auto")] Automatically,
        [XmlEnum("clk")] WhenClicked,
        [XmlEnum("trig")] FromTrigger,
        [XmlEnum("slds")] AcrossSlides
    }

    public enum ProjectSlidesViewedMode
    {
        /// <summary>
        /// A hyphen is allowed in an XmlEnum name, so "project-numbered" is written exactly as
        /// shown.
        /// </summary>
        [XmlEnum("project")] AllSlidesInProject,
        [XmlEnum("menu")] SlidesInMenu,
        [XmlEnum("project-numbered")] NumberedSlidesInProject
    }

    public enum QuizResultsMode
    {
        [XmlEnum("qstn")] Questions,
        [XmlEnum("rslt")] ResultsSlides
    }

    [LocalizableDescription("ElbeLia.Quiz.QuizTypeInfo, ElbeLia.Story")]
    public enum QuizType
    {
        [XmlEnum("graded")] Graded,
        [XmlEnum("survey")] Survey,
        /// <summary>
        /// StandAlone has no XmlEnum, so it serializes under its member name "StandAlone", unlike
        /// the lowercase tokens of the other two members.
        /// </summary>
        StandAlone
    }

    public enum RadioButtonStyle
    {
        [XmlEnum("def")] Default,
        [XmlEnum("style1")] Style1,
        [XmlEnum("style2")] Style2,
        [XmlEnum("style3")] Style3,
        [XmlEnum("style4")] Style4
    }

    public enum RandomBarsDirection
    {
        /// <summary>
        /// Explicit values 16 and 17 are set here. The numbers 16 to 26 are spread over
        /// RandomBarsDirection, ShapeMaskDirection, SpinDirection and SplitDirection without
        /// overlap, and 18 is unused.
        /// </summary>
        [XmlEnum("horz")] Horizontal = 16,
        [XmlEnum("vert")] Vertical = 17
    }

    public enum RecordingMode
    {
        /// <summary>
        /// None is first, so it is the zero value that an unset field holds.
        /// </summary>
        [XmlEnum("none")] None,
        [XmlEnum("view")] View,
        [XmlEnum("try")] Try,
        [XmlEnum("test")] Test,
        [XmlEnum("vid")] Video
    }

    /// <summary>
    /// No member has XmlEnum, so any serialized value is the member name itself.
    /// </summary>
    public enum ReflectionSpreadType
    {
        Tight,
        Half,
        Full
    }

    public enum RenderingEngineType
    {
        /// <summary>
        /// Members are numbered 0 to 3 by position, so inserting a member before Dynamic would
        /// change the stored number of every member after it.
        /// </summary>
        Uniscribe,
        DirectWrite,
        DomOnly,
        /// <summary>
        /// The engine a project takes when its autofit settings are upgraded to the new defaults.
        /// </summary>
        Dynamic
    }

    [LocalizableDescription("Zaldaren.Design.ResetModeInfo, Zaldaren.Design")]
    public enum ResetMode
    {
        /// <summary>
        /// Uses the same "auto", "y" and "n" tokens as SeekMode, but the two are separate types and
        /// are not interchangeable.
        /// </summary>
        [XmlEnum("auto")] Automatically,
        [XmlEnum("y")] Yes,
        [XmlEnum("n")] No
    }

    [LocalizableDescription("Zaldaren.Design.ResizeFillAnchorInfo, Zaldaren.Design")]
    public enum ResizeFillAnchor
    {
        /// <summary>
        /// Declaration order is the top row, then the bottom row, then the middle row. The numbers
        /// therefore do not follow screen order: TopCenter is 2, BottomLeft is 3 and MiddleCenter
        /// is 8.
        /// </summary>
        [XmlEnum("tl")] TopLeft,
        [XmlEnum("tr")] TopRight,
        [XmlEnum("tc")] TopCenter,
        [XmlEnum("bl")] BottomLeft,
        [XmlEnum("br")] BottomRight,
        [XmlEnum("bc")] BottomCenter,
        [XmlEnum("ml")] MiddleLeft,
        [XmlEnum("mr")] MiddleRight,
        [XmlEnum("mc")] MiddleCenter
    }

    [LocalizableDescription("Zaldaren.Design.ResizeModeInfo, Zaldaren.Design")]
    public enum ResizeMode
    {
        [XmlEnum("scale")] Scale,
        [XmlEnum("crop")] Crop,
        [XmlEnum("fill")] Fill
    }

    public enum ResultButtons
    {
        /// <summary>
        /// Each member carries an XmlEnum token and a ResultButtons attribute with a
        /// KnownPlayerString. The attribute is named by its full global path, keeping it apart from
        /// this enum of the same name.
        /// </summary>
        [XmlEnum("rvwQuiz")]
        [global::Zaldaren.Attributes.ResultButtons(KnownPlayerString.ReviewQuiz)]
        ReviewQuiz,
        [XmlEnum("rvwSurvey")]
        [global::Zaldaren.Attributes.ResultButtons(KnownPlayerString.ReviewSurvey)]
        ReviewSurvey,
        [XmlEnum("prntRslts")]
        [global::Zaldaren.Attributes.ResultButtons(KnownPlayerString.PrintResults)]
        PrintResults,
        [XmlEnum("retryQuiz")]
        [global::Zaldaren.Attributes.ResultButtons(KnownPlayerString.RetryQuiz)]
        RetryQuiz
    }

    public enum ResultFinishAction
    {
        /// <summary>
        /// The two tokens are camel-case strings, so they must be matched exactly when XML is read.
        /// </summary>
        [XmlEnum("closeWnd")] CloseWindow,
        [XmlEnum("openUrl")] OpenUrl
    }

    public enum ResultSlideType
    {
        [XmlEnum("graded")] Graded,
        [XmlEnum("survey")] Survey,
        [XmlEnum("blank")] Blank
    }

    /// <summary>
    /// Unknown is value 0, so it is what a field of this type holds before anything is assigned.
    /// </summary>
    public enum ResultsInteractionSource
    {
        Unknown,
        BuiltIn,
        ContentLibrary,
        TeamSlides,
        Pasted,
        QuizmakerImport,
        StorylineImport,
        ScreenRecording,
    }

    public enum SceneType
    {
        /// <summary>
        /// The "quiz" token here and QuizType's "graded" and "survey" tokens are separate
        /// vocabularies, each read by its own type.
        /// </summary>
        [XmlEnum("scene")] Scene,
        [XmlEnum("quiz")] Quiz
    }

    [LocalizableDescription(typeof(SeekModeInfo))]
    public enum SeekMode
    {
        /// <summary>
        /// The tokens match ResetMode's member for member: Automatically, Yes and No map to "auto",
        /// "y" and "n".
        /// </summary>
        [XmlEnum("auto")] Automatically,
        [XmlEnum("y")] Yes,
        [XmlEnum("n")] No
    }

    public enum SeekPlaybackState
    {
        Play, Pause
    }

    /// <summary>
    /// The shadow presets below pair each anchor with the side opposite the direction in their
    /// name. For example, OffsetDiagonalBottomRight takes TopLeft, and OffsetTop takes Bottom.
    /// </summary>
    public enum ShadowAnchor
    {
        Left,
        Right,
        Top,
        Center,
        TopLeft,
        TopRight,
        Bottom,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Each attribute takes a group, six numbers and, for the None, Outer and Perspective groups, a
    /// ShadowAnchor. The sixth number runs 0 to 23 and equals the member's own value minus 2;
    /// NoShadow, at value 2, carries 0.
    /// </summary>
    [LocalizableDescription(typeof(ShadowPresetInfo))]
    public enum ShadowPreset
    {
        [XmlEnum("cstm")] Custom,
        [XmlEnum("none")] None,
        /// <summary>
        /// NoShadow is in ShadowPresetGroup.None yet still carries numbers and an anchor. Custom
        /// and None carry no attribute at all.
        /// </summary>
        [XmlEnum("noShdw")][ShadowPreset(ShadowPresetGroup.None, 57, 100, 5, 90, 5, 0, ShadowAnchor.TopLeft)] NoShadow,
        /// <summary>
        /// In the Outer group, the fourth number follows the direction word: 0 for right, 45 for
        /// bottom right, 90 for bottom, and so on round to 315 for top right.
        /// </summary>
        [XmlEnum("offBr")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 45, 4, 1, ShadowAnchor.TopLeft)] OffsetDiagonalBottomRight,
        [XmlEnum("offB")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 90, 4, 2, ShadowAnchor.Top)] OffsetBottom,
        [XmlEnum("offBl")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 135, 4, 3, ShadowAnchor.TopRight)] OffsetDiagonalBottomLeft,
        [XmlEnum("offR")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 0, 4, 4, ShadowAnchor.Left)] OffsetRight,
        /// <summary>
        /// OffsetCenter differs from the other Outer presets in its second, third, fourth and fifth
        /// numbers (102, 7, 0, 0), which matches its centred anchor.
        /// </summary>
        [XmlEnum("offC")][ShadowPreset(ShadowPresetGroup.Outer, 70, 102, 7, 0, 0, 5, ShadowAnchor.Center)] OffsetCenter,
        [XmlEnum("offL")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 180, 4, 6, ShadowAnchor.Right)] OffsetLeft,
        [XmlEnum("offTr")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 315, 4, 7, ShadowAnchor.BottomLeft)] OffsetDiagonalTopRight,
        [XmlEnum("offT")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 270, 4, 8, ShadowAnchor.Bottom)] OffsetTop,
        [XmlEnum("offTl")][ShadowPreset(ShadowPresetGroup.Outer, 70, 100, 5, 225, 4, 9, ShadowAnchor.BottomRight)] OffsetDiagonalTopLeft,
        /// <summary>
        /// Inner presets pass no ShadowAnchor and use 0 as the second number, where Outer presets
        /// use 100.
        /// </summary>
        [XmlEnum("inTl")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 225, 5, 10)] InsideDiagonalTopLeft,
        [XmlEnum("inT")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 270, 5, 11)] InsideTop,
        [XmlEnum("inTr")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 315, 5, 12)] InsideDiagonalTopRight,
        [XmlEnum("inL")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 180, 5, 13)] InsideLeft,
        /// <summary>
        /// InsideCenter is the only Inner preset with 0 as its first, fourth and fifth numbers, and
        /// it uses 12 as its third.
        /// </summary>
        [XmlEnum("inC")][ShadowPreset(ShadowPresetGroup.Inner, 0, 0, 12, 0, 0, 14)] InsideCenter,
        [XmlEnum("inR")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 0, 5, 15)] InsideRight,
        [XmlEnum("inBl")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 135, 5, 16)] InsideDiagonalBottomLeft,
        [XmlEnum("inB")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 90, 5, 17)] InsideBottom,
        [XmlEnum("inBr")][ShadowPreset(ShadowPresetGroup.Inner, 50, 0, 7, 45, 5, 18)] InsideDiagonalBottomRight,
        [XmlEnum("perUl")][ShadowPreset(ShadowPresetGroup.Perspective, 80, 100, 8, 225, 0, 19, ShadowAnchor.BottomRight)] PerspectiveDiagonalUpperLeft,
        [XmlEnum("perUr")][ShadowPreset(ShadowPresetGroup.Perspective, 80, 100, 8, 315, 0, 20, ShadowAnchor.BottomLeft)] PerspectiveDiagonalUpperRight,
        /// <summary>
        /// Below differs from the other Perspective presets in all of its first five numbers, even
        /// though it sits in the same group.
        /// </summary>
        [XmlEnum("perB")][ShadowPreset(ShadowPresetGroup.Perspective, 85, 90, 16, 90, 33, 21, ShadowAnchor.Bottom)] Below,
        [XmlEnum("perLl")][ShadowPreset(ShadowPresetGroup.Perspective, 80, 100, 8, 135, 1, 22, ShadowAnchor.BottomRight)] PerspectiveDiagonalLowerLeft,
        [XmlEnum("perLr")][ShadowPreset(ShadowPresetGroup.Perspective, 80, 100, 8, 45, 1, 23, ShadowAnchor.BottomLeft)] PerspectiveDiagonalLowerRight
    }

    [LocalizableDescription(typeof(ShadowPresetGroupInfo))]
    public enum ShadowPresetGroup
    {
        None,
        Outer,
        Inner,
        Perspective
    }

    /// <summary>
    /// The first eleven members have tokens. HideNextSlide through SubmitAndExitCourse do not, so
    /// they serialize under their member names.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.ShapeBranchingTypeInfo, Zaldaren.Design")]
    public enum ShapeBranchingType
    {
        [XmlEnum("prevSld")] PreviousSlide,
        [XmlEnum("nextSld")] NextSlide,
        [XmlEnum("sld")] Slide,
        [XmlEnum("repSld")] RepeatSlide,
        [XmlEnum("newSld")] NewSlide,
        [XmlEnum("prevScn")] PreviousScene,
        [XmlEnum("nextScn")] NextScene,
        [XmlEnum("scn")] Scene,
        [XmlEnum("repScn")] RepeatScene,
        [XmlEnum("unassgnd")] Unassigned,
        [XmlEnum("fin")] Finish,
        HideNextSlide,
        UseVarForNextSlide,
        UseVarForHideNextSlide,
        UseVarForSlide,
        JumpToPoints,
        GoToResults,
        Hide,
        SubmitAndCompleteScene,
        SubmitAndExitCourse
    }

    public enum ShapeMask
    {
        /// <summary>
        /// The values are explicit and not in declaration order: Box (2) is lower than Circle (4),
        /// and 3, 6 and 7 are unused.
        /// </summary>
        [XmlEnum("circle")] Circle = 4,
        [XmlEnum("box")] Box = 2,
        [XmlEnum("diamond")] Diamond = 5,
        [XmlEnum("plus")] Plus = 8
    }

    public enum ShapeMaskDirection
    {
        /// <summary>
        /// In and Out take 19 and 20, while ShapeType's In and Out are 3 and 4, so the two types
        /// cannot be cast into each other.
        /// </summary>
        [XmlEnum("in")] In = 19,
        [XmlEnum("out")] Out = 20
    }

    public enum ShapeMotionPathType
    {
        /// <summary>
        /// The aliases below share both value and token with these four members. Enum.ToString on
        /// such a value may return either name.
        /// </summary>
        [XmlEnum("cir")] Circle,
        [XmlEnum("sq")] Square,
        [XmlEnum("triangle")] EqualTriangle,
        [XmlEnum("trapezoid")] Trapezoid,

        // The names the motion path layer gives the shapes, after where the path starts: at the
        // top middle (circle and triangle, whose start stays centred), at a corner (square, which
        // turns about its own bounds) or off centre (trapezoid).
        [XmlEnum("cir")] Path = Circle,
        /// <summary>
        /// Feedback, Input and Output are ordered differently from the members they alias, but each
        /// is bound by name, so the order does not matter.
        /// </summary>
        [XmlEnum("triangle")] Feedback = EqualTriangle,
        [XmlEnum("sq")] Input = Square,
        [XmlEnum("trapezoid")] Output = Trapezoid
    }

    /// <summary>
    /// Each member is a distinct power of two from 1 to 65536, so states combine with |. For
    /// example, Locked | Hidden is 48. With no zero member, an empty set prints as "0".
    /// </summary>
    [Flags]
    public enum ShapeStateFlags
    {
        OwnsChildren = 1,
        Interactive = 2,
        ShowInTimeline = 4,
        Pause = 8,
        Locked = 16,
        Hidden = 32,
        LockAspectRatio = 64,
        Transparent = 128,
        UserDefinedSize = 256,
        UserDefinedLocation = 512,
        Editing = 1024,
        ResizingText = 2048,
        Resized = 4096,
        UserPlaceholderLocation = 8192,
        LayoutShape = 16384,
        ThumbnailDirty = 32768,
        Initialized = 65536
    }

    /// <summary>
    /// Shapes and directions share one enum here, numbered 0 to 4 by position, unlike ShapeMask and
    /// ShapeMaskDirection with their explicit values.
    /// </summary>
    public enum ShapeType
    {
        [XmlEnum("cir")] Circle,
        [XmlEnum("dia")] Diamond,
        [XmlEnum("plus")] Plus,
        [XmlEnum("in")] In,
        [XmlEnum("out")] Out
    }

    [LocalizableDescription("ElbeLia.Shapes.ShowNextSlideButtonOptionsInfo, ElbeLia.Story")]
    public enum ShowNextSlideButtonOptions
    {
        [XmlEnum("never")] Never,
        [XmlEnum("always")] Always,
        [XmlEnum("complete")] WhenComplete
    }

    [LocalizableDescription(typeof(SlideLayerPresentAsInfo))]
    public enum SlideLayerPresentAs
    {
        Layer,
        Dialog
    }

    /// <summary>
    /// There are no Square2 or Mini2 members; both series jump from 1 to 3.
    /// </summary>
    public enum SliderStyle
    {
        [XmlEnum("def")] Default,
        [XmlEnum("style1")] Style1,
        [XmlEnum("style2")] Style2,
        [XmlEnum("style3")] Style3,
        [XmlEnum("style4")] Style4,
        [XmlEnum("style5")] Style5,
        [XmlEnum("style6")] Style6,
        [XmlEnum("style7")] Style7,
        [XmlEnum("sqr1")] Square1,
        [XmlEnum("sqr3")] Square3,
        [XmlEnum("sqr4")] Square4,
        [XmlEnum("sqr5")] Square5,
        [XmlEnum("sqr6")] Square6,
        [XmlEnum("sqr7")] Square7,
        [XmlEnum("mini1")] Mini1,
        [XmlEnum("mini3")] Mini3,
        [XmlEnum("mini4")] Mini4,
        [XmlEnum("mini5")] Mini5,
        [XmlEnum("mini6")] Mini6,
        [XmlEnum("mini7")] Mini7
    }

    public enum SlidesViewedUnit
    {
        Percentage,
        Count
    }

    public enum SoundSourceType
    {
        Sound,
        TextToSpeech,
        Ai
    }

    /// <summary>
    /// Each value is twice the one before it, running from 90 up to 720.
    /// </summary>
    public enum SpinAmount
    {
        [XmlEnum("qua")] Quarter = 90,
        [XmlEnum("half")] Half = 180,
        [XmlEnum("full")] Full = 360,
        [XmlEnum("two")] Twice = 720
    }

    public enum SpinDirection
    {
        [XmlEnum("clock")] Clockwise = 21,
        [XmlEnum("counter")] CounterClockwise = 22
    }

    public enum SplitDirection
    {
        [XmlEnum("horzIn")] HorizontalIn = 23,
        [XmlEnum("horzOut")] HorizontalOut = 24,
        [XmlEnum("vertIn")] VerticalIn = 25,
        [XmlEnum("vertOut")] VerticalOut = 26
    }

    /// <summary>
    /// Each value equals its count. There are no members for five, six or seven.
    /// </summary>
    public enum SpokeCount
    {
        [XmlEnum("one")] One = 1,
        [XmlEnum("two")] Two = 2,
        [XmlEnum("three")] Three = 3,
        [XmlEnum("four")] Four = 4,
        [XmlEnum("eight")] Eight = 8
    }

    [LocalizableDescription(typeof(OperatorsInfo))]
    public enum StateOperators
    {
        /// <summary>
        /// The values 0 and 1 are set explicitly, so the stored numbers stay fixed even if the
        /// members are reordered.
        /// </summary>
        [XmlEnum("ass")] Assignment = 0,
        [XmlEnum("not")] NOTAssignment = 1
    }

    public enum SurfaceLighting
    {
        /// <summary>
        /// Custom is first and so is the zero value, ahead of None.
        /// </summary>
        [XmlEnum("custom")] Custom,
        [XmlEnum("none")] None,
        [XmlEnum("point3")] ThreePoint,
        [XmlEnum("bal")] Balance,
        [XmlEnum("soft")] Soft,
        [XmlEnum("marsh")] Harsh,
        [XmlEnum("flood")] Flood,
        [XmlEnum("contrast")] Contrasting,
        [XmlEnum("morning")] Morning,
        [XmlEnum("sunrise")] Sunrise,
        [XmlEnum("sunset")] Sunset,
        [XmlEnum("chilly")] Chilly,
        [XmlEnum("freeze")] Freezing,
        [XmlEnum("flat")] Flat,
        [XmlEnum("point2")] TwoPoint,
        [XmlEnum("glow")] Glow,
        [XmlEnum("bright")] BrightRoom
    }
}
