using System.Text;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// A Try action: the sizes of its try, catch and finally blocks, where the caught object goes,
	/// then the three blocks. Length counts the record content and the blocks.
	/// </summary>
	public sealed class TryActionRecord : ActionRecord
	{
		public TryActionRecord() : base(ActionCode.Try)
		{
		}

		public ActionBlock TryBlock { get; } = new ActionBlock();

		public ActionBlock CatchBlock { get; } = new ActionBlock();

		public ActionBlock FinallyBlock { get; } = new ActionBlock();

		public CatchType CatchType { get; set; }

		public string Variable { get; set; }

		public byte Register { get; set; }

		private ushort RecordLength
		{
			get
			{
				return (ushort)(7 + (CatchType == CatchType.Register ? 1 : Encoding.UTF8.GetByteCount(Variable ?? string.Empty) + 1));
			}
		}

		public override ushort Length
		{
			get { return (ushort)(RecordLength + TryBlock.Size + CatchBlock.Size + FinallyBlock.Size); }
		}

		public override void Write(BitStreamWriter writer)
		{
			bool hasCatch = CatchBlock.Actions.Count > 0;
			bool hasFinally = FinallyBlock.Actions.Count > 0;
			writer.Write((byte)Code);
			writer.Write(RecordLength);
			writer.WriteBits(0, 5);
			writer.Write(CatchType == CatchType.Register);
			writer.Write(hasFinally);
			writer.Write(hasCatch);
			writer.Write(TryBlock.Size);
			writer.Write(CatchBlock.Size);
			writer.Write(FinallyBlock.Size);
			if (CatchType == CatchType.Register)
			{
				writer.Write(Register);
			}
			else
			{
				writer.Write(Variable ?? string.Empty, true);
			}
			TryBlock.Write(writer);
			CatchBlock.Write(writer);
			FinallyBlock.Write(writer);
		}
	}
}
