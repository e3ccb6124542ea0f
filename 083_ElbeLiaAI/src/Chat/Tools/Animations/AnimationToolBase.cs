/*
 * Base for the animation tools. It holds the storyline context, project-model helper, preview
 * helper and joinable task factory given to its constructor and exposes them to subclasses, and it
 * marks responses as generation. It also gives subclasses a shape lookup on the main thread, a
 * grouped success result and a disposable batch over the current project.
 */
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Chat.ProjectModel;
using IShape = Zaldaren.Design.IShape;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Utils;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Animations;

abstract class AnimationToolBase<T>(
	IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    PreviewHelper previewHelper,
	JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<T>
{
	public override ResponseType ResponseType => ResponseType.Generation;

	protected IStorylineContext StorylineContext => storylineContext;

	protected ProjectModelHelper ProjectModelHelper => projectModelHelper;

	protected PreviewHelper PreviewHelper => previewHelper;

	protected JoinableTaskFactory JoinableTaskFactory => joinableTaskFactory;

    /// <summary>
    /// The lookup runs only after the switch to the main thread, so callers may start it from any
    /// thread. Cancellation can end the switch before the lookup.
    /// </summary>
    protected async Task<IShape?> GetShapeAsync(string shapeId, CancellationToken cancellationToken)
    {
		await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        return projectModelHelper.GetShapeFromId(shapeId);
    }

    /// <summary>
    /// The same list goes into two argument positions of the grouped result, and the slide id
    /// labels the whole group.
    /// </summary>
    protected IToolResult Success(string slideId, IList<AnimationToolResult> animationToolResults)
	{
		AnimationsToolGroupedResult successResult = new(
			isSuccessful: true,
			animationToolResults,
			slideId,
			animationToolResults);

		return successResult;
	}

	/// <summary>
	/// The returned object must be disposed to end the batch. Both tools hold it across their whole
	/// loop, so every request in one call falls inside the same named batch.
	/// </summary>
	protected IDisposable BeginAnimationBatch() => new BatchOperation(
		"AiAnimationUpdate",
		storylineContext.Project);
}
