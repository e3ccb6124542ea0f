using System;
using System.IO;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Sounds;
using Zaldaren.SwfSource.Tags.Movie;
using Zaldaren.SwfSource.Tags.Buttons;
using Zaldaren.SwfSource.Tags.Video;
using Zaldaren.SwfSource.Tags.Morphs;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Zaldaren.SwfSource.Tags 
{
	#region EventArgs

	public sealed class TagReadEventArgs
	{
		private ushort[] _referencedIDs;
		private long _position;
		private TagBase _tag;
		private uint _length;
		private bool _done;
		private byte[] _rawData;

		public ushort[] ReferencedIDs
		{
			get
			{
				return _referencedIDs;
			}
			set
			{
				_referencedIDs = value;
			}
		}
		public long Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
			}
		}
		public TagBase Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
		public uint Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}
		public bool Done
		{
			get
			{
				return _done;
			}
			set
			{
				_done = value;
			}
		}
		public byte[] RawData
		{
			get
			{
				return _rawData;
			}
			set
			{
				_rawData = value;
			}
		}
	}

	#endregion

	#region SwfReaderException
	[Serializable]
	public sealed class SwfReaderException : System.Exception
	{
		public SwfReaderException()
			: base()
		{
		}
		public SwfReaderException(string message)
			: base(message)
		{
		}
		public SwfReaderException(string message, Exception innerException)
			: base(message, innerException)
		{

		}
	}
	#endregion

	#region SwfReader
	public class SwfReader
	{
		public SwfReader()
		{
			// register base tags
			RegisterTag(0, typeof(Control.End));
			RegisterTag(1, typeof(Display.ShowFrame));
			RegisterTag(4, typeof(Display.PlaceObject));
			RegisterTag(5, typeof(Display.RemoveObject));
			RegisterTag(26, typeof(Display.PlaceObject2));
			RegisterTag(28, typeof(Display.RemoveObject2));
			RegisterTag(12, typeof(Actions.DoAction));
			RegisterTag(59, typeof(Actions.DoActionInit));
			RegisterTag(82, typeof(Actions.DoAbc));
			RegisterTag(10, typeof(Fonts.DefineFont));
			RegisterTag(48, typeof(Fonts.DefineFont2));
			RegisterTag(75, typeof(Fonts.DefineFont3));
			RegisterTag(13, typeof(Fonts.DefineFontInfo));
			RegisterTag(62, typeof(Fonts.DefineFontInfo2));
			RegisterTag(11, typeof(Fonts.DefineText));
			RegisterTag(33, typeof(Fonts.DefineText2));
			RegisterTag(37, typeof(Fonts.DefineEditText));
			RegisterTag(73, typeof(Fonts.DefineFontAlignZones));
			RegisterTag(14, typeof(Sounds.DefineSound));
			RegisterTag(15, typeof(Sounds.StartSound));
			RegisterTag(18, typeof(Sounds.SoundStreamHead));
			RegisterTag(19, typeof(Sounds.SoundStreamBlock));
			RegisterTag(45, typeof(Sounds.SoundStreamHead2));
			RegisterTag(24, typeof(Control.Protect));
			RegisterTag(43, typeof(Control.LabelFrame));
			RegisterTag(56, typeof(Control.ExportAssets));
			RegisterTag(57, typeof(Control.ImportAssets));
			RegisterTag(9, typeof(Control.SetBackgroundColor));
			RegisterTag(69, typeof(Control.FileAttributes));
			RegisterTag(76, typeof(Control.SymbolClass));
			RegisterTag(20, typeof(Bitmaps.DefineBitsLossless));
			RegisterTag(36, typeof(Bitmaps.DefineBitsLossless2));
			RegisterTag(6, typeof(Bitmaps.DefineBitsJpegTables));
			RegisterTag(21, typeof(Bitmaps.DefineBitsJpeg2));
			RegisterTag(35, typeof(Bitmaps.DefineBitsJpeg3));
			RegisterTag(2, typeof(Shapes.DefineShape));
			RegisterTag(22, typeof(Shapes.DefineShape2));
			RegisterTag(32, typeof(Shapes.DefineShape3));
			RegisterTag(83, typeof(Shapes.DefineShape4));
			RegisterTag(39, typeof(Movie.DefineSprite));
			RegisterTag(7, typeof(Buttons.DefineButton));
			RegisterTag(34, typeof(Buttons.DefineButton2));
			RegisterTag(60, typeof(Video.DefineVideoStream));
			RegisterTag(61, typeof(Video.VideoFrame));
			RegisterTag(46, typeof(Morphs.DefineMorphShape));
			RegisterTag(74, typeof(Fonts.CsmTextSettings));
		}

		private const uint BitmapTagLength = 0x3F;	//	Required to signal that the tag is a bitmap! Bitmaps tags can be longer than 63 bytes.						   

		#region EventHandlers

		public event SwfHeaderReadEventHandler HeaderRead;

		public event TagReadEventHandler TagRead;

		#endregion
		
		protected System.Collections.Hashtable typeMap = new System.Collections.Hashtable();

		public void RegisterTag(ushort code, System.Type tagType)
		{
			typeMap.Add(code, tagType);
		}

		private void ReadHeader(ref BitStreamReader s, bool headerOnly)
		{
			// Read the header
			// this is the only place where it's even possible 
			// to switch out reader streams
			SwfHeader header = new SwfHeader();
			header.ReadBegin(s);

			// test for compressed data
			if (header.Signature[0] == (byte)'C')
			{
				// uncompress the stream
				InflaterInputStream decompressedStream = new InflaterInputStream(s.Stream);
				decompressedStream.IsStreamOwner = false;

				byte[] buffer = new byte[4096];
				SparseMemoryStream ms = new SparseMemoryStream();

				// read a little at a time so that the swf reader can stop as
				// soon as it's done reading the movie clip. Otherwise it's impossible
				// to have an swf with a compressed preloader
				do
				{
					int actual = decompressedStream.Read(buffer, 0, buffer.Length);
					if (actual == 0)
						break;
					ms.Write(buffer, 0, actual);
				} while (!headerOnly);

				ms.Position = 0;

				s = new BitStreamReader(ms);
			}

			// read the rest of the header
			header.ReadEnd(s);
			
			s.Context["SwfVersion"] = (int)header.Version;

			// fire the event, if there is one
			SwfHeaderReadEventArgs h = new SwfHeaderReadEventArgs();
			h.Header = header;
	
			if (HeaderRead != null)
				HeaderRead(this, h);

		}


		//Array of IDOffsets, used for positioning information from the reader
		private readonly System.Collections.ArrayList idOffsets = new System.Collections.ArrayList();

		public sealed class IdOffset
		{
			public ushort ID;
			public long Offset;
		}
		
		
		public IdOffset[] GetIDOffsets()
		{
			return ((IdOffset[])idOffsets.ToArray(typeof(IdOffset)));
		}

		public bool Read(BitStreamReader reader, bool skipHeader = false, bool headerOnly = false)
		{
			bool success = true;		// returned to signal whether a bad tag was found 
			BitStreamReader s = reader;
            try
			{
				if (!skipHeader)
				{
					ReadHeader(ref s, headerOnly);

					if (headerOnly)
						return true; // don't bother to read the rest
				}

                while (true)
				{
					// save position
					long tagoffset = s.Stream.Position;

					// Read the type and length only
					// bit-shift the first 16 bits, right by 6 to get the type.
					// The following 6 bits contain the length.
					byte[] rec = new byte[2];

					rec[1] = s.ReadByte();
					rec[0] = s.ReadByte();

                    ushort value = (ushort)BitOps.FromByteArray(rec);
					ushort type = (ushort)(value >> 6);
					uint remainder = (uint)(value & 0x3F);
                    byte[] rem32 = null;
					uint length;
					if (remainder < BitmapTagLength)
						length = (uint)remainder;
					else
					{	// Need the next 32 bits.
                        rem32 = new byte[4];
                        rem32[3] = s.ReadByte();
                        rem32[2] = s.ReadByte();
                        rem32[1] = s.ReadByte();
                        rem32[0] = s.ReadByte();
                        length = (uint)BitOps.FromByteArray(rem32);
					}
					// This is a little bit paranoid. I'm being safe in case there are bad swfs floating
					// around that are out there that are broken.
					if ((s.Stream.Position + length) > s.Stream.Length)
					{
						throw new SwfReaderException("Expected Stream Data Not Found");
					}

					// Create an in-memory stream containing the tag & data.
                    using (NativeMemoryStream ms = new NativeMemoryStream(length))
					{
						ms.WriteByte(rec[1]);
                        ms.WriteByte(rec[0]);
                        if (rem32 != null)
                        {
                            ms.WriteByte(rem32[3]);
                            ms.WriteByte(rem32[2]);
                            ms.WriteByte(rem32[1]);
                            ms.WriteByte(rem32[0]);
                        }
						
						s.Align();
						byte[] data = new byte[length];
                        s.Stream.ReliableRead(data, 0, (int)length);

						ms.Write(data, 0, data.Length);
						ms.Position = 0;

						// Create a new reader for this content
						BitStreamReader content = new BitStreamReader(ms);
						s.CopyContext(content);

						// instantiate the tag object
						TagBase tag;
						if (typeMap[type] == null) // type not registered
						{
							tag = new UnknownTag();
						}
						else if ((System.Type)typeMap[type] == typeof(Tags.Sounds.SoundStreamBlock))
						{
							Tags.Sounds.SoundStreamHead streamHead = s.Context["soundStream"] as Tags.Sounds.SoundStreamHead;
							if (streamHead != null)
								tag = streamHead.CreateStreamBlock();
							else
							{
								// no stream head yet, keep the block as raw data
								tag = new UnknownTag();
								success = false;
							}
						}
						else
						{
							tag = (TagBase)Activator.CreateInstance((System.Type)typeMap[type]);
						}

						try
						{
							tag.Read(content);
						}
						catch
						{
							// attempt to continue even with a bad tag
							success = false;
						}


						if (tag is ICharacter)
						{
							if (s.Context["characters"] == null)
								s.Context["characters"] = new System.Collections.Hashtable();

							ICharacter chr = (ICharacter)tag;

							(s.Context["characters"] as System.Collections.IDictionary)[chr.CharacterID] = tag;
						}

						//Store all referenced Ids and their positions for use in 
						//swf editing mode 

						System.Collections.ArrayList referencedIds = new System.Collections.ArrayList();

						foreach (ushort id in content.GetIDsRead())
						{
							foreach (long position in content.GetIDPositions(id))
							{
								long adjustedPosition = position + tagoffset;
								idOffsets.Add(new IdOffset{ID = id, Offset = adjustedPosition});
								
								if(!referencedIds.Contains(id))
									referencedIds.Add(id);
							}
						}

						content.ClearCharacterIDs();

						// restore the context, which could have changed
						content.CopyContext(s);

						// fire the event
						if (this.TagRead != null)
						{
							TagReadEventArgs e = new TagReadEventArgs();
							e.Position = tagoffset;
							e.Tag = tag;
							e.Length = (uint)length;
							e.RawData = ms.ToArray();
							e.ReferencedIDs =  (ushort[])referencedIds.ToArray(typeof(ushort));
							this.TagRead(this, e);

							if (e.Done)
								break;
						}

						// we are done when we reach the end of the file, or a tag marked as a End tag
						if (s.Stream.Position == s.Stream.Length || tag is End)
						{
							break;
						}
					}
				}
			}
			finally
			{
				if (reader != s)
					s.Close();
			}

			return success;
		}
	}
	#endregion
}
