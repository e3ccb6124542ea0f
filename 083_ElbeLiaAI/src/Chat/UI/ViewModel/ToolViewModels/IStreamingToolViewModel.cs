/*
 * Tool view model fed tool argument text in chunks, with a ContentAdded event.
 */
using System;
namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface IStreamingToolViewModel
{
   event EventHandler ContentAdded;
   string Id { get; }

   void AppendToolArg(string toolArgChunk);
}
