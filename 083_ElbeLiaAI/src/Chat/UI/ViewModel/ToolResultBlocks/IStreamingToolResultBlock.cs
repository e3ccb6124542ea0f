using System;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

/// <summary>
/// A result block that fills while its tool's arguments still stream in.
/// </summary>
internal interface IStreamingToolResultBlock : IToolResultBlock
{
    event EventHandler ContentAdded;

    string Id { get; }

    void AppendToolArg(string toolArgChunk);
}
