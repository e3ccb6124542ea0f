namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// Anything that holds a list of actions: action tags, blocks, functions.
	/// </summary>
	public interface IActionContainer
	{
		ActionRecordCollection Actions { get; }
	}
}
