/*
 * Proposes a text change on behalf of the writer agent. The tool passes its args and the turn's
 * writer context to WriterTextMutationService. It returns either a structured failure or a
 * proposal result that carries the service's context-markdown lookup. Reset also clears the
 * replacements the service holds, so nothing pending survives a tool reset.
 */
using System.ComponentModel;

using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;
using ElbeLia.AI.Chat.Tools.Writer.Results;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Writer {
  using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
  [Description("Previews generated, rewritten, or reformatted text in a card without changing the slide. The author then chooses Insert or Replace on the card. Use it for exactly one Create or ReplaceShape change per call; call it once per target when several shapes change. Express formatting through the document.")]
  internal sealed class ProposeWriterTextTool : TurnContextSyncToolBase<ProposeWriterTextToolArgs>, IToolBeginsOnMainThread {

    public override ResponseType ResponseType => ResponseType.Generation;

    public ProposeWriterTextTool(WriterTextMutationService mutationService) {

      this.mutationService = mutationService;
    }

    /// <summary>
    /// Base reset runs first, then the shared service's replacements are dropped.
    /// </summary>
    public override void Reset() {
      base.Reset();
      mutationService.ClearReplacements();
    }

    /// <summary>
    /// The turn context may be null when the overload without it is used, which leaves textContext
    /// null for the service and for the result.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, ProposeWriterTextToolArgs args, IUndoGroup undoGroup, ChatTurnContext turnContext) {
      var textContext = turnContext?.Writer;

      // On failure the result object supplies the operation, the rejection reason and the message
      // that go into the response.
      if (!mutationService.TryPropose(args, textContext, out var proposal, out var result)) {
        // Return the failure as a structured tool response so the agent can read
        // the reported reason, correct and retry. This applies to every reason.
        return ToolResult.FailureWithResponse(new {
          success = false,
          operation = result.Operation.ToString(),
          reason = result.RejectionReason.ToString(),
          errorMessage = result.FailureMessage,
        });
      }

      // GetContextMarkdown is passed as a method group, so the result can query the service later
      // rather than receiving text now.
      return new WriterTextProposalToolResult(
        proposal,
        args.SourceText,
        textContext?.Contexts,
        mutationService.GetContextMarkdown,
        TaskType,
        TaskResourceType);
    }

    private readonly WriterTextMutationService mutationService;
  }

}
