/*
 * Requests context for master slides and their layouts. Neither member is marked required, so both
 * Ids and DesiredProperties can bind as null.
 */
using ElbeLia.AI.Chat.Context.Args;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class GetMasterSlidesContextArgs
{
    [Description("Optional ids of the master slides or layouts to get information about. Omit or leave empty to include every master slide and layout.")]
    public string[] Ids { get; set; }

    [Description("The properties needed from the master slides, their layouts, and shapes. Request only what is needed to answer the question.")]
    public BaseLayoutContextArgs DesiredProperties { get; set; }
}
