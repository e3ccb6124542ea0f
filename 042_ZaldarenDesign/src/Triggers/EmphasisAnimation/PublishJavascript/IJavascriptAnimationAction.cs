namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;

/// <summary>
/// Produces a JavaScript template for an animation action.
/// </summary>
public interface IJavascriptAnimationAction
{
	/// <summary>
	/// Gets the Javascript to expand and replace [] with
	/// </summary>
	string GetJavascriptString();
}
