/*
 * Declares four public enums for animation settings: easing speed, easing direction, motion path
 * type and motion path direction. Each is marked UseOneOfForSchema, and most members carry a
 * Description telling the tool caller which value to pick, which one is the default, and how a
 * two-word name is displayed versus passed as an argument.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args.Animations;

[UseOneOfForSchema]
public enum KnownEasingSpeed
{
    [Description("The easing speed is slower than normal")]
    Slow,

    /// <summary>
    /// Medium is the default speed; there is no Normal member, so callers are steered to Medium.
    /// </summary>
    [Description("A default easing speed. Use this intead of 'Normal'")]
    Medium,

    [Description("The easing speed is faster than normal")]
    Fast,

    [Description("The easing speed is much faster than normal. Display as `Very Fast`. Use 'VeryFast' for tool call arguments.")]
    VeryFast,

    [Description("The motion moves in, and bounces briefly when it reaches its end position")]
    Bounce,
}

[UseOneOfForSchema]
public enum KnownEasingDirection
{
    /// <summary>
    /// None is the only direction member without a Description, and InOut, not None, is named as
    /// the default.
    /// </summary>
    None,

    [Description("The easing for the motin path is at the start of the animation")]
    In,

    [Description("The easing for the motin path is at the end of the animation")]
    Out,

    [Description("The easing for the motin path is both at the start and end of the animation. Use this as the default EasingDirection. Display as `In Out`. Use 'InOut' for tool call arguments.")]
    InOut
}

[UseOneOfForSchema]
public enum KnownMotionPathType
{
    [Description("Use as the default MotionPathType.")]
    Line,

    Arc,
    Turn,
    Circle,
    Square,

    [Description("Display as 'Equal Triangle'. Use 'EqualTriangle' for tool call arguments.")]
    EqualTriangle,

    Trapezoid,
    Freeform,
    Scribble,
    Curve,
}

[UseOneOfForSchema]
public enum KnownMotionPathDirection
{
    /// <summary>
    /// The descriptions pair directions with path types: Left and Right are ruled out for turn
    /// paths, and DownRight and UpRight for line and arc paths.
    /// </summary>
    [Description("The motion moves down.")]
    Down,

    [Description("The motion moves to the right. Not allowed on turn motion paths. Ask the user if they want to use DownRight or UpRight instead.")]
    Left,

    [Description("The motion moves to the right. Not allowed on turn motion paths. Ask the user if they want to use DownRight or UpRight instead.")]
    Right,

    [Description("The motion moves up.")]
    Up,

    [Description("The motion moves down and to the right. Not allowed on line or arc motion paths. Ask the user if they want to Down or Right instead. Display as `Down Right`. Use 'DownRight' for tool call arguments.")]
    DownRight,

    [Description("The motion moves up and to the right. Not allowed on line or arc motion paths. Ask the user if they want to Up or Right instead. Display as `Up Right`. Use 'UpRight' for tool call arguments.")]
    UpRight,
}
