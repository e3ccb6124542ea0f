/*
 * A tag that holds a character ID and a null-terminated URL string, which are written and read in
 * that order.
 */
namespace Zaldaren.SwfSource.Tags.Movie
{
	/// <summary>
	/// Summary description for DefineMovie.
	/// </summary>
	public sealed class DefineMovie : TagBase, ICharacter
	{
		public DefineMovie() : base(TagCodes.DefineMovie)
		{
		}


		private ushort _characterID;

		public ushort CharacterID
		{
			get{return _characterID;}
			set{_characterID = value;}
		}
		
		// URL is null terminator terminated

		private string _url;

		public string Url
		{
			get{return _url;}
			set{_url = value;}
		}

		#region TagBase Members

		protected override void WriteContent(BitStreamWriter stream)
		{
			stream.Write(_characterID);
			stream.Write(_url);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			_characterID = stream.ReadCharacterID();
			_url = stream.ReadString();
		}

		/// <summary>
		/// Length is overridden here rather than set through AutoCalcLength.
		/// </summary>
		public override uint Length
		{
			get
			{
				// This needs Url set. Example: "abc" gives 3 + 1 + 2 = 6, counting the terminator
				// and the two-byte ID.
				return (uint)(_url.Length + 1 + 2);
			}
		}

		#endregion
	}
}
