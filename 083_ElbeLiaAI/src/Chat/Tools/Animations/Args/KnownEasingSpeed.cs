/*
 * Easing speeds for motion path tool arguments; the Descriptions tell the model to use Medium for
 * a normal speed, VeryFast as the argument spelling, and that Bounce ends with a short bounce.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

[UseOneOfForSchema]
public enum KnownEasingSpeed
{
   [Description("The easing speed is slower than normal")]
   Slow,

   [Description("A default easing speed. Use this intead of 'Normal'")]
   Medium,

   [Description("The easing speed is faster than normal")]
   Fast,

   [Description("The easing speed is much faster than normal. Display as `Very Fast`. Use 'VeryFast' for tool call arguments.")]
   VeryFast,

   [Description("The motion moves in, and bounces briefly when it reaches its end position")]
   Bounce
}
