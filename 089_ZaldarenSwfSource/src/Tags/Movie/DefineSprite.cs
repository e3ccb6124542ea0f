namespace Zaldaren.SwfSource.Tags.Movie
{
	/// <summary>
	/// Summary description for DefineSprite.
	/// </summary>
	public sealed class DefineSprite : TagBase, ICharacter
	{
		public DefineSprite() : base(TagCodes.DefineSprite)
		{
			// we don't have to calculate the length ourselves; done automatically
			AutoCalcLength = true;
		}


		private ushort _characterID;

		public ushort CharacterID
		{
			get{return _characterID;}
			set{_characterID = value;}
		}

		private TagCollection _tags = new TagCollection();

		public TagCollection Tags
		{
			get{return _tags;}
		}

		// returns the number of ShowFrame tags in this tag
		private int GetFrameCount()
		{
			int count = 0;
			foreach(TagBase t in _tags)
			{
				if(t is Display.ShowFrame)
					count++;
			}

			return count;
		}


		#region TagBase Members

		/// <summary>
		/// The frame count is recomputed from the ShowFrame tags on every write, so it always
		/// matches the nested tags.
		/// </summary>
		protected override void WriteContent(BitStreamWriter stream)
		{
			ushort frameCount = (ushort)GetFrameCount();

			stream.Write(_characterID);
			stream.Write(frameCount);
			
			// Each nested tag is set as the context tag while it writes, because its children read
			// "tag" from the context.
			foreach(TagBase tag in _tags)
			{
				// give the tag context
				stream.Context["tag"] = tag;
				stream.Write((IBitStreamWriteable)tag);
			}

			// write out an End tag to signify that we've reached the end
			stream.Write((IBitStreamWriteable)(new Control.End()));

			// give the stream our context back
			stream.Context["tag"] = this;
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			_characterID = stream.ReadCharacterID();

			// skip frame count (documentation indicates that it isn't reliable)
			stream.ReadWord();

			SwfReader reader = new SwfReader();
			reader.TagRead += new TagReadEventHandler(reader_TagRead);
			// A separate reader collects the nested tags through the TagRead event, in stream
			// order.
			reader.Read(stream, true, false);

			// Character positions found inside the sprite are registered on the outer stream so
			// later lookups can find them.
			foreach(SwfReader.IdOffset io in reader.GetIDOffsets())
				stream.RegisterIDPosition(io.ID, io.Offset);
			
			// make sure we have correct context
			stream.Context["tag"] = this;
		}

		#endregion

		private void reader_TagRead(object sender, TagReadEventArgs e)
		{
			// add the tag
			_tags.Add(e.Tag);
		}
	}
}
