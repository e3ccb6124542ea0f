/*
 * Motion path directions for animation tool arguments. Their Description texts give the model the
 * path-type limits: no Left or Right on turn paths, no DownRight or UpRight on line or arc paths,
 * and tell it to ask the user which allowed direction to use instead.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

[UseOneOfForSchema]
public enum KnownMotionPathDirection
{
   [Description("The motion moves down.")]
   Down,

   [Description("The motion moves to the left. Not allowed on turn motion paths. Ask the user if they want to use DownRight or UpRight instead.")]
   Left,

   [Description("The motion moves to the right. Not allowed on turn motion paths. Ask the user if they want to use DownRight or UpRight instead.")]
   Right,

   [Description("The motion moves up.")]
   Up,

   [Description("The motion moves down and to the right. Not allowed on line or arc motion paths. Ask the user if they want to Down or Right instead. Display as `Down Right`. Use 'DownRight' for tool call arguments.")]
   DownRight,

   [Description("The motion moves up and to the right. Not allowed on line or arc motion paths. Ask the user if they want to Up or Right instead. Display as `Up Right`. Use 'UpRight' for tool call arguments.")]
   UpRight
}
