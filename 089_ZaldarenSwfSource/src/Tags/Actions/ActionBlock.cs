namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// A plain list of actions that is not itself written as a record.
	/// </summary>
	public sealed class ActionBlock : IActionContainer
	{
		public ActionRecordCollection Actions { get; } = new ActionRecordCollection();

		/// <summary>
		/// The bytes the actions take when written, headers included.
		/// </summary>
		public ushort Size
		{
			get
			{
				int size = 0;
				foreach (ActionRecord r in Actions)
				{
					size += r.Length + ActionRecord.GetHeaderLength(r.Code);
				}
				return (ushort)size;
			}
		}

		public void Write(BitStreamWriter writer)
		{
			foreach (ActionRecord r in Actions)
			{
				writer.Write(r);
			}
		}
	}
}
