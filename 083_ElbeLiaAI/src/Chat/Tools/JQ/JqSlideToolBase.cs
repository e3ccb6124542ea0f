/*
 * Specializes the jq tool pipeline for tools that act on one slide. The context is the slide found
 * by the arguments' SlideId, resolved synchronously through ProjectModelHelper and wrapped in a
 * completed task, and a failed lookup comes back as the tuple's error.
 */
using System.Threading;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Threading.Tasks;

using Zaldaren.Design;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;

using Microsoft.VisualStudio.Threading;

using Serilog;

internal abstract class JqSlideToolBase<TArgs, TParsed>(
    ProjectModelHelper projectModelHelper,
    JqEngine jqEngine,
    ILogger logger,
    JoinableTaskFactory joinableTaskFactory) : JqToolBase<TArgs, ISlideBase, TParsed>(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    where TArgs : class, IJqSlideToolArgs
{
    protected override Task<(ISlideBase? Context, IToolResult? Error)> ResolveContextAsync(TArgs args, CancellationToken cancellationToken) =>
        Task.FromResult(this.ProjectModelHelper.TryResolveSlideContext(args.SlideId));
}
