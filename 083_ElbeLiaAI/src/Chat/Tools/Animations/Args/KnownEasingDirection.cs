/*
 * Easing direction values for motion path animation tool arguments; the Description texts speak to
 * the model, naming InOut as the default and giving its display and argument spellings.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

[UseOneOfForSchema]
public enum KnownEasingDirection
{
   None,

   [Description("The easing for the motin path is at the start of the animation")]
   In,

   [Description("The easing for the motin path is at the end of the animation")]
   Out,

   [Description("The easing for the motin path is both at the start and end of the animation. Use this as the default EasingDirection. Display as `In Out`. Use 'InOut' for tool call arguments.")]
   InOut
}
