namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// A text field (tag code 37). Nothing edits its fields, so the tag keeps its content bytes
	/// as read and writes them back.
	/// </summary>
	public sealed class DefineEditText : TagBase, ICharacter
	{
		private byte[] _data = new byte[0];

		public DefineEditText() : base(TagCodes.DefineEditText)
		{
		}

		public ushort CharacterID { get; set; }

		public override uint Length
		{
			get { return (uint)_data.Length + 2; }
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			CharacterID = stream.ReadCharacterID();
			_data = new byte[base.Length - 2];
			stream.ReadBytes(_data, 0, _data.Length);
		}

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(CharacterID);
			stream.Stream.Write(_data, 0, _data.Length);
		}
	}
}
