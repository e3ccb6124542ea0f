/*
 * Actions on the hidden note; Edit is described as working the same as Set, so both add or replace
 * its content.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args;

internal enum HiddenNoteAction
{
    [Description("Add or replace the hidden note with the given content")]
    Set,

    [Description("Update the hidden note (same as set)")]
    Edit,

    [Description("Remove the hidden note")]
    Remove
}
