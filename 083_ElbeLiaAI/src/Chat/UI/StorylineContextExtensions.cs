/*
 * True when the preview view is shown but not yet ready; no preview view yields false.
 */
using ElbeLia.AI.Chat.Agents;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Chat.UI;

internal static class StorylineContextExtensions
{
	public static bool IsPreviewGenerating(this IStorylineContext storylineContext)
		=> (StorylineView)storylineContext.View == StorylineView.Preview && storylineContext.PreviewView?.Ready == false;
}
