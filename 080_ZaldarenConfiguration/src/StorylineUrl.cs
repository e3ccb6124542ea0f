namespace Zaldaren.Configuration;

/// <summary>Common components for Storyline custom protocol URLs.</summary>
public static class StorylineUrl
{
	public const string Scheme = "storyline";
	/// <summary>
	/// Evaluates to "storyline:".
	/// </summary>
	public const string Prefix = $"{Scheme}:";
}
