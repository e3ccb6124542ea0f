/*
 * Actions on a hidden note; the Descriptions tell the model that Edit behaves the same as Set.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

internal enum HiddenNoteAction
{
   [DescriptionAttribute("Add or replace the hidden note with the given content")]
   Set,
   [DescriptionAttribute("Update the hidden note (same as set)")]
   Edit,
   [DescriptionAttribute("Remove the hidden note")]
   Remove
}
