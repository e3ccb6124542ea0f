namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// Summary description for CsmTextSettings.
	/// </summary>
	public sealed class CsmTextSettings : TagBase
	{
		
		public CsmTextSettings()
			: base(TagCodes.CsmTextSettings)
		{
			AutoCalcLength = true;
		}

		/// <summary>
		/// Reads the <see cref="Zaldaren.SwfSource.Tags.TagBase"/> from the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">A <see cref="Stream"/> to read from that contains the full record header.</param>
		protected override void ReadContent(BitStreamReader stream)
		{
			TextId = stream.ReadCharacterID();
			Flags = stream.ReadByte();
			Thickness = stream.ReadDWord();
			Sharpness = stream.ReadDWord();
			Reserved = stream.ReadByte();
		}

		/// <summary>
		/// Writes the <see cref="Zaldaren.SwfSource.Tags.TagBase"/> to the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">A <see cref="Stream"/> to write to that contains the full record header.</param>
		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(TextId);
			stream.Write(Flags);
			stream.Write(Thickness);
			stream.Write(Sharpness);
			stream.Write(Reserved);
		}

		public ushort TextId { get; set; }

		public byte Flags { get; set; }

		public uint Thickness { get; set; }

		public uint Sharpness { get; set; }

		public byte Reserved { get; set; }
	}
}
