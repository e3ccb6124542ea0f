/*
 * Motion path shapes for animation tool arguments; Line is marked as the default and EqualTriangle
 * carries its display name.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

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
   Curve
}
