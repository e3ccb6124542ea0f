namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// The alignment zones of a DefineFont3 font (tag code 73). Nothing edits the zones, so the
	/// tag keeps its content bytes as read and writes them back.
	/// </summary>
	public sealed class DefineFontAlignZones : TagBase
	{
		private byte[] _data = new byte[0];

		public DefineFontAlignZones() : base(TagCodes.DefineFontAlignZones)
		{
		}

		public override uint Length
		{
			get { return (uint)_data.Length; }
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			_data = new byte[base.Length];
			stream.ReadBytes(_data, 0, _data.Length);
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Stream.Write(_data, 0, _data.Length);
		}
	}
}
