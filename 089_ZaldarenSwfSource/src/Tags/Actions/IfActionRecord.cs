namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// An If action whose body follows it: when the condition on the stack is true the player
	/// jumps over the body. Length counts the branch offset and the body.
	/// </summary>
	public sealed class IfActionRecord : ActionRecord, IActionContainer
	{
		private readonly ActionBlock _body = new ActionBlock();

		public IfActionRecord() : base(ActionCode.If)
		{
		}

		public ActionRecordCollection Actions
		{
			get { return _body.Actions; }
		}

		public override ushort Length
		{
			get { return (ushort)(2 + _body.Size); }
		}

		public override void Write(BitStreamWriter writer)
		{
			writer.Write((byte)Code);
			writer.Write((ushort)2);
			writer.Write(_body.Size);
			_body.Write(writer);
		}
	}
}
