using System.ComponentModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Gets fuller context about the project's master slides (and optionally their layouts) when the lightweight
/// context already provided is not enough to answer the question at hand. Because every master slide can have a
/// different design, the caller should request only the properties it actually needs and scope the lookup with
/// master/layout ids rather than pulling everything.
/// </summary>
[Description("Gets fuller context about the project's slide master slides and their layouts (shapes, background fill/appearance, theme colors) when the lightweight context already provided is not enough to answer. Request only the properties needed, and scope with ids when the question targets specific masters or layouts.")]
internal sealed class GetMasterSlidesContextTool : SyncToolBase<GetMasterSlidesContextArgs>
{
    private readonly IContextProvider contextProvider;

    /// <inheritdoc />
    public override ResponseType ResponseType => ResponseType.Conversation;

    /// <summary>
    /// The provider is supplied by the caller and is used for every request.
    /// </summary>
    public GetMasterSlidesContextTool(IContextProvider contextProvider)
    {
        this.contextProvider = contextProvider;
    }

    /// <inheritdoc />
    protected override IToolResult Execute(string toolCallId, GetMasterSlidesContextArgs args, IUndoGroup undoGroup)
    {
        // Ids and desired properties pass straight through to the provider. Narrowing them narrows
        // the returned context, which matters because each master can differ.
        return ToolResult.Success(contextProvider.GetMasterSlidesContext(args.Ids, args.DesiredProperties));
    }
}
