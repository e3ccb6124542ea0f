/*
 * Declares the value sets the model uses for surface looks, text styling and direction, theme
 * colours, triggers, variables, video and 360-degree media, tracking and xAPI statements. Most
 * members carry an XmlEnum attribute, so XmlSerializer reads and writes the short token given
 * there instead of the member name. A member without one is written under its own name. Several
 * enums declare aliases that share a value with an earlier member, so they compare equal and
 * Enum.ToString may return any of the names for that value. TrackingMode and
 * TriggerAllowEditOfData are bit flags; the rest hold one value at a time.
 */
namespace Zaldaren.Enums {
    using Zaldaren.Attributes;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <summary>
    /// No member sets a value, so each takes its declaration position counted from zero: Custom is
    /// 0, Metal is 5 and Clear is 12. Inserting or reordering a member shifts every value after it,
    /// which changes what a cast from a stored integer yields.
    /// </summary>
    public enum SurfaceMaterial {
        
        [XmlEnum("custom")]
        Custom,
        
        [XmlEnum("none")]
        None,
        
        [XmlEnum("matte")]
        Matte,
        
        [XmlEnum("warm")]
        WarmMatte,
        
        [XmlEnum("plastic")]
        Plastic,
        
        [XmlEnum("metal")]
        Metal,
        
        [XmlEnum("dark")]
        DarkEdge,
        
        [XmlEnum("soft")]
        SoftEdge,
        
        [XmlEnum("flat")]
        Flat,
        
        [XmlEnum("wire")]
        Wireframe,
        
        [XmlEnum("powder")]
        Powder,
        
        [XmlEnum("trans")]
        TranslucentPowder,
        
        [XmlEnum("clear")]
        Clear,
    }
    
    /// <summary>
    /// Values start at 1, so default(TextAlign), the value of an unset field, is 0 and matches no
    /// member; Enum.IsDefined returns false for it.
    /// </summary>
    public enum TextAlign {
        
        Left = 1,
        
        Right = 2,
        
        Center = 3,
        
        Justify = 4,
        
        Leading = 5,
        
        Trailing = 6,
    }
    
    public enum TextCase {
        
        AsIs = 0,
        
        Lower = 1,
        
        Upper = 2,
        
        Title = 3,
        
        Sentence = 4,
        
        Toggle = 5,

        // Small capitals, which the text styles take from the editor's capitalization.
        SmallCaps = 6,
    }
    
    /// <summary>
    /// NotSet is -1, so default(TextDirection) is Horizontal (0), not NotSet; a field meant to
    /// start unset has to be assigned NotSet explicitly.
    /// </summary>
    public enum TextDirection {
        
        [XmlEnum("not")]
        NotSet = -1,
        
        [XmlEnum("horz")]
        Horizontal = 0,
        
        [XmlEnum("rot90")]
        Rotated90 = 1,
        
        [XmlEnum("rot270")]
        Rotated270 = 2,
        
        [XmlEnum("stack")]
        [Obsolete("Not implemented")]
        Stacked = 3,

        // Other names the callers give the directions: none chosen (inherited), rotated a
        // quarter turn clockwise (text running top down), rotated a quarter turn counterclockwise
        // (text running bottom up).
        [XmlEnum("not")]
        Inherit = NotSet,

        [XmlEnum("not")]
        Auto = NotSet,

        /// <summary>
        /// Aliases share the integer of their target, so (TextDirection)1 == TopDown and Vertical
        /// == RotateClock are both true. A switch may name only one member per value, since two
        /// case labels with the same constant are not allowed.
        /// </summary>
        [XmlEnum("rot90")]
        Vertical = Rotated90,

        [XmlEnum("rot90")]
        Vertical90 = Rotated90,

        [XmlEnum("rot90")]
        VerticalRotate90 = Rotated90,

        [XmlEnum("rot90")]
        TopDown = Rotated90,

        [XmlEnum("rot90")]
        RotateClock = Rotated90,

        [XmlEnum("rot90")]
        RotateLandscape = Rotated90,

        [XmlEnum("rot270")]
        VerticalUp = Rotated270,

        [XmlEnum("rot270")]
        Vertical270 = Rotated270,

        [XmlEnum("rot270")]
        VerticalRotate270 = Rotated270,

        [XmlEnum("rot270")]
        VerticalRotated = Rotated270,

        [XmlEnum("rot270")]
        BottomUp = Rotated270,

        [XmlEnum("rot270")]
        RotateCounterClock = Rotated270,

        [XmlEnum("rot270")]
        RotateAllText270 = Rotated270,
    }
    
    /// <summary>
    /// As in TextDirection, NotSet is -1 and the default value 0 is None.
    /// </summary>
    public enum TextStyleHyperlinkDecoration {
        NotSet = -1,
        None = 0,
        Underline = 1,
        Highlight = 2,
    }
    
    public enum TextStyleHyperlinkStyleType {
        Hover = 0,
        Active = 1,
        Visited = 2,
        /// <summary>The link's own look, which the hyperlink text style itself holds.</summary>
        Normal = 3,
    }
    
    /// <summary>
    /// Values 5 and 6 are skipped, so P is 7; casting 5 or 6 gives a TextStyleLevel that
    /// Enum.IsDefined rejects and that ToString prints as a bare number.
    /// </summary>
    public enum TextStyleLevel {
        // No level: a new style when no style is under the caret.
        None = 0,
        H1 = 1,
        H2 = 2,
        H3 = 3,
        H4 = 4,
        P = 7,
        A = 8,
        Blockquote = 9,
    }
    
    public enum TextStyleShadowStyle {
        Default = 0,
        None = 1,
    }
    
    /// <summary>
    /// Each Modified kind is one above the kind it modifies: BuiltIn 0 to ModifiedBuiltIn 1, and
    /// Custom 2 to ModifiedCustom 3.
    /// </summary>
    public enum TextStyleType {
        BuiltIn = 0,
        ModifiedBuiltIn = 1,
        Custom = 2,
        ModifiedCustom = 3,
    }
    
    public enum ThemeColorScheme {
        [XmlEnum("def")]
        Default = 0,
        
        [XmlEnum("lt")]
        Light = 1,
        
        [XmlEnum("dk")]
        Dark = 2,
        
        // No colour-scheme override: the same value as Default, written as "def".
        [XmlEnum("def")]
        None = Default,
    }
    
    /// <summary>
    /// Values 0 to 18 run consecutively in declaration order; CustomColor is declared last but sits
    /// apart at -1.
    /// </summary>
    [LocalizableDescription(typeof(ThemeColorTypeInfo))]
    public enum ThemeColorType {
        
        [XmlEnum("none")]
        None = 0,
        
        [XmlEnum("dk1")]
        Dark1 = 1,
        
        [XmlEnum("lt1")]
        Light1 = 2,
        
        [XmlEnum("dk2")]
        Dark2 = 3,
        
        [XmlEnum("lt2")]
        Light2 = 4,
        
        [XmlEnum("accent1")]
        Accent1 = 5,
        
        [XmlEnum("accent2")]
        Accent2 = 6,
        
        [XmlEnum("accent3")]
        Accent3 = 7,
        
        [XmlEnum("accent4")]
        Accent4 = 8,
        
        [XmlEnum("accent5")]
        Accent5 = 9,
        
        [XmlEnum("accent6")]
        Accent6 = 10,
        
        [XmlEnum("hlink")]
        Hyperlink = 11,
        
        [XmlEnum("folHlink")]
        FollowedHyperlink = 12,
        
        [XmlEnum("control1")]
        Control1 = 13,
        
        [XmlEnum("custom1")]
        Custom1 = 14,
        
        [XmlEnum("custom2")]
        Custom2 = 15,
        
        [XmlEnum("correct")]
        Correct = 16,
        
        [XmlEnum("incorrect")]
        Incorrect = 17,
        
        [XmlEnum("link")]
        LinkColor = 18,
        
        // A custom colour: TextColor writes it as #RRGGBB, never under this name.
        [XmlEnum("customColor")]
        CustomColor = -1,
    }
    
    public enum ThemeType {
        
        [XmlEnum("builtIn")]
        BuiltIn = 0,
        
        [XmlEnum("custom")]
        Custom = 1,
        
        [XmlEnum("internal")]
        Internal = 2,
    }
    
    public enum ThreeSixtyDegreeImageNavigationType {
        
        [XmlEnum("free")]
        FreeNavigation = 0,
        
        [XmlEnum("guided")]
        GuidedTour = 1,

        [XmlEnum("tooltips")]
        Tooltips = 2,

        [XmlEnum("hotspots")]
        Hotspots = 3,
    }
    
    /// <summary>
    /// None is an alias of NoPulse (0) with no XmlEnum of its own; the two compare equal.
    /// </summary>
    public enum ThreeSixtyDegreeImagePulse {
        
        [XmlEnum("none")]
        NoPulse = 0,
        
        [XmlEnum("unvisited")]
        WhenUnvisited = 1,

        [XmlEnum("once")]
        Once = 2,

        None = NoPulse,
    }
    
    public enum ThreeSixtyDegreeMediaMarkerTheme {
        Light = 0,
        Dark = 1,
    }
    
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.ThumbnailTypeInfo, Zaldaren.Design")]
    public enum ThumbnailType {
        
        [XmlEnum("int")]
        Internal = 0,
        
        [XmlEnum("cstm")]
        Custom = 1,
    }
    
    public enum TickStyle {
        
        [XmlEnum("none")]
        None = 0,
        
        [XmlEnum("tl")]
        TopLeft = 1,
        
        [XmlEnum("br")]
        BottomRight = 2,
        
        [XmlEnum("both")]
        Both = 3,
    }
    
    public enum TimerMode {
        
        [XmlEnum("intr")]
        StartOnFirstInteraction = 0,
        
        [XmlEnum("course")]
        StartOnCourseStart = 1,
    }
    
    /// <summary>
    /// Members are single bits and combine with |: Slides | Results is 6, and ToString on it gives
    /// "Slides, Results". None (0) has no bit set, so test a bit with (mode &amp; Slides) != 0;
    /// HasFlag(None) is true for every value.
    /// </summary>
    [Flags()]
    public enum TrackingMode {
        
        [XmlEnum("none")]
        None = 0,
        
        [XmlEnum("def")]
        Default = 1,
        
        [XmlEnum("slide")]
        Slides = 2,
        
        [XmlEnum("result")]
        Results = 4,
        
        [XmlEnum("trigger")]
        Trigger = 8,

        /// <summary>
        /// Marks a mode computed from content shared by the course (not the LMS's own choice); it is stripped before
        /// the mode is stored.
        /// </summary>
        [XmlEnum("common")]
        CommonContent = 16,
    }
    
    [LocalizableDescription(typeof(TriggerANDORInfo))]
    public enum TriggerANDOR {
        
        [XmlEnum("and")]
        And = 0,
        
        [XmlEnum("or")]
        Or = 1,
    }
    
    /// <summary>
    /// The eight members from variablename to variableoperators are single bits, 1 through 128. all
    /// is 255, the sum of those bits, so all &amp; events equals events, and ToString on 255 prints
    /// "all" rather than the eight names.
    /// </summary>
    [Flags()]
    public enum TriggerAllowEditOfData {
        
        [XmlEnum("none")]
        none = 0,
        
        [XmlEnum("varName")]
        variablename = 1,
        
        [XmlEnum("sub")]
        subslides = 2,
        
        [XmlEnum("key")]
        keypresskeys = 4,
        
        [XmlEnum("evts")]
        events = 8,
        
        [XmlEnum("act")]
        actions = 16,
        
        [XmlEnum("op")]
        operators = 32,
        
        [XmlEnum("varValue")]
        variablevalue = 64,
        
        [XmlEnum("varOp")]
        variableoperators = 128,
        
        [XmlEnum("all")]
        all = 255,
    }
    
    public enum TriggerConditionDataType {
        
        [XmlEnum("state")]
        ShapeState = 0,
        
        [XmlEnum("value")]
        VariableValue = 1,
        
        [XmlEnum("var")]
        VariableVariable = 2,
        
        [XmlEnum("wndType")]
        WindowType = 3,
        
        [XmlEnum("lang")]
        Language = 4,
    }
    
    public enum TriggerGroup {
        
        [XmlEnum("none")]
        None = 0,
        
        [XmlEnum("next")]
        NextButton = 1,
        
        [XmlEnum("success")]
        Success = 2,
        
        [XmlEnum("fail")]
        Failure = 3,
        /// <summary>
        /// SubmitTriggers has no XmlEnum, so XmlSerializer writes it under its member name
        /// "SubmitTriggers".
        /// </summary>
        SubmitTriggers = 4
    }
    
    public enum TriggerType {
        
        [XmlEnum("system")]
        System = 0,
        
        [XmlEnum("user")]
        User = 1,
        
        [XmlEnum("internal")]
        Internal = 2,
        
        [XmlEnum("internalEdit")]
        InternalEditable = 3,
        
        [XmlEnum("click")]
        Click = 4,
        
        [XmlEnum("over")]
        Over = 5,
    }
    
    [LocalizableDescription(typeof(TriggerWizardAreNotInfo))]
    public enum TriggerWizardAreNot {
        
        [XmlEnum("are")]
        IsAre = 0,
        
        [XmlEnum("not")]
        IsAreNot = 1,
    }
    
    [LocalizableDescription(typeof(TriggerWizardIncludeInfo))]
    public enum TriggerWizardInclude {
        
        [XmlEnum("all")]
        includeAll = 0,
        
        [XmlEnum("any")]
        includeAnyOf = 1,
        
        [XmlEnum("none")]
        includeNoneOf = 2,
    }
    
    /// <summary>
    /// Values are 19 and 30, so default(VanishingPoint) is 0 and matches neither member.
    /// </summary>
    public enum VanishingPoint {
        
        [XmlEnum("shp")]
        Shape = 19,
        
        [XmlEnum("sld")]
        Slide = 30,
    }
    
    /// <summary>
    /// Values are powers of two, but the enum has no Flags attribute, and 0, the default, names no
    /// member.
    /// </summary>
    [LocalizableDescription(typeof(VariableDataTypeInfo))]
    public enum VariableDataType {
        
        [XmlEnum("bool")]
        Boolean = 2,
        
        [XmlEnum("text")]
        String = 4,
        
        [XmlEnum("num")]
        Number = 8,
    }
    
    public enum VariableType {
        
        [XmlEnum("builtIn")]
        BuildIn = 0,
        
        [XmlEnum("system")]
        System = 1,
        
        [XmlEnum("user")]
        User = 2,
        
        [XmlEnum("prop")]
        Property = 3,

        /// <summary>
        /// Unlike the other members, this one has no XmlEnum, so XmlSerializer writes it as
        /// "ReservedContentLocation".
        /// </summary>
        ReservedContentLocation = 4,
    }
    
    /// <summary>
    /// NotSet is -1 and default(VerticalAlign) is Top (0). Each Centered variant is three above its
    /// plain one: Top 0 to TopCentered 3, Bottom 2 to BottomCentered 5.
    /// </summary>
    public enum VerticalAlign {
        
        [XmlEnum("not")]
        NotSet = -1,
        
        [XmlEnum("t")]
        Top = 0,
        
        [XmlEnum("m")]
        Middle = 1,
        
        [XmlEnum("b")]
        Bottom = 2,
        
        [XmlEnum("tc")]
        TopCentered = 3,
        
        [XmlEnum("mc")]
        MiddleCentered = 4,
        
        [XmlEnum("bc")]
        BottomCentered = 5,
    }
    
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.VideoDisplayModeInfo, Zaldaren.Design")]
    public enum VideoDisplayMode {
        
        [XmlEnum("sld")]
        InSlide = 0,
        
        [XmlEnum("new")]
        InNewBrowserWindow = 1,
    }
    
    /// <summary>
    /// No XML or description attributes; values 7 to 11 are the Precache reasons, grouped after the
    /// seven other reasons at 0 to 6.
    /// </summary>
    public enum VideoEncodeReason {
        Scrub = 0,
        Preview = 1,
        Publish = 2,
        VideoInsert = 3,
        VideoEditorExport = 4,
        ScreenCaptureConvert = 5,
        VideoChunkCombine = 6,
        PrecacheProjectOpen = 7,
        PrecacheConsumerAdd = 8,
        PrecacheShapeSizeChange = 9,
        PrecacheCompressionSettingsChange = 10,
        PrecacheCompressOnPublishChange = 11,
    }
    
    /// <summary>
    /// The XmlEnum token and the Description text differ for Video ("vid" and "video"), so code
    /// that parses one must not be handed the other.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.VideoModeInfo, Zaldaren.Design")]
    public enum VideoMode {
        
        [XmlEnum("vid")]
        [Description("video")]
        Video = 0,
        
        [XmlEnum("swf")]
        [Description("swf")]
        Swf = 1,
    }
    
    /// <summary>
    /// XmlEnum and Description differ for YouTube ("youTube" and "youtube") and Screenr ("scrnr"
    /// and "screenr"); only Local and Online use the same text for both.
    /// </summary>
    public enum VideoSourceType {
        
        [XmlEnum("local")]
        [Description("local")]
        Local = 0,
        
        [XmlEnum("online")]
        [Description("online")]
        Online = 1,
        
        [XmlEnum("youTube")]
        [Description("youtube")]
        YouTube = 2,
        
        [XmlEnum("scrnr")]
        [Description("screenr")]
        Screenr = 3,
    }
    
    /// <summary>
    /// Same members and values as VideoDisplayMode, but without XmlEnum, so XmlSerializer writes
    /// "InSlide" and "InNewBrowserWindow" rather than "sld" and "new".
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.WebObjectDisplayModeInfo, Zaldaren.Design")]
    public enum WebObjectDisplayMode {
        
        InSlide = 0,
        
        InNewBrowserWindow = 1,
    }
    
    /// <summary>
    /// Values do not follow declaration order: Top is 1, Right 2, Bottom 3 and Left 4, so
    /// Enum.GetValues, which sorts by value, returns Top, Right, Bottom, Left.
    /// </summary>
    public enum WipeDirection {
        
        [XmlEnum("b")]
        Bottom = 3,
        
        [XmlEnum("l")]
        Left = 4,
        
        [XmlEnum("r")]
        Right = 2,
        
        [XmlEnum("t")]
        Top = 1,
    }
    
    public enum XApiStatementType {
        Basic = 0,
        Advanced = 1,
    }
    
    public enum XApiTargetType {
        Slide = 0,
        Object = 1,
        Custom = 2,
    }
    
    /// <summary>
    /// Values run from 0 to 15 in declaration order, with no XML attributes, so any XML form uses
    /// the member names.
    /// </summary>
    public enum XApiVerb {
        Completed = 0,
        Passed = 1,
        Failed = 2,
        Abandoned = 3,
        Waived = 4,
        Terminated = 5,
        Satisfied = 6,
        Experienced = 7,
        Attempted = 8,
        Progressed = 9,
        Viewed = 10,
        Interacted = 11,
        Answered = 12,
        Attended = 13,
        Commented = 14,
        Asked = 15,
    }
    
    public enum ZoomPanZoomSpeed {
        
        [XmlEnum("veryslow")]
        [Description("Very Slow")]
        VerySlow = 0,
        
        [XmlEnum("slow")]
        [Description("Slow")]
        Slow = 1,
        
        [XmlEnum("med")]
        [Description("Medium")]
        Medium = 2,
        
        [XmlEnum("fast")]
        [Description("Fast")]
        Fast = 3,
        
        [XmlEnum("veryfast")]
        [Description("Very Fast")]
        VeryFast = 4,
        
        /// <summary>
        /// Instantaneous is written as "none" and described as "None", not under its member name.
        /// </summary>
        [XmlEnum("none")]
        [Description("None")]
        Instantaneous = 5,
    }
}
