namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// Reads action records up to the end action (code 0), or up to Size bytes when Size is set,
	/// and reports each through ActionRead. Records keep their content bytes as read.
	/// </summary>
	public sealed class ActionReader
	{
		public event ActionReadEventHandler ActionRead;

		/// <summary>
		/// The number of bytes to read at most; 0 reads up to the end action.
		/// </summary>
		public uint Size { get; set; }

		/// <summary>
		/// Handed to each ActionRead event.
		/// </summary>
		public object Status { get; set; }

		public void Read(BitStreamReader reader)
		{
			reader.Align();
			long start = reader.Stream.Position;
			while (reader.Stream.Position < reader.Stream.Length)
			{
				if (Size > 0 && reader.Stream.Position - start >= Size)
				{
					break;
				}
				ActionCode code = (ActionCode)reader.ReadByte();
				if (code == ActionCode.End)
				{
					break;
				}
				ActionRecord record;
				if ((byte)code >= 0x80)
				{
					ushort length = reader.ReadWord();
					byte[] data = new byte[length];
					reader.ReadBytes(data, 0, length);
					record = new ComplexActionRecord(code, data);
				}
				else
				{
					record = new SimpleActionRecord(code);
				}
				ActionRead?.Invoke(this, new ActionReadEventArgs(record, Status));
			}
		}
	}
}
