namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// Where a Try action puts the caught object.
	/// </summary>
	public enum CatchType
	{
		Variable,
		Register,
	}
}
