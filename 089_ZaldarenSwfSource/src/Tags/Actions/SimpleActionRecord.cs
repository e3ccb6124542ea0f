namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// An action of a code byte alone.
	/// </summary>
	public sealed class SimpleActionRecord : ActionRecord
	{
		public SimpleActionRecord(ActionCode code) : base(code)
		{
		}

		public override ushort Length
		{
			get { return 0; }
		}
	}
}
