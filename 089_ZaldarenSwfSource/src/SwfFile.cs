using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Zaldaren.SwfSource.Tags;

namespace Zaldaren.SwfSource
{
	/// <summary>
	/// A whole SWF movie held in memory: its header and the bytes of its tags, with the places
	/// where the tags refer to character IDs, so the IDs can be renumbered for a merge.
	/// </summary>
	public sealed class SwfFile
	{
		private readonly List<SwfReader.IdOffset> _idOffsets = new List<SwfReader.IdOffset>();
		private readonly Hashtable _remapped = new Hashtable();
		private byte[] _data;

		public SwfFile(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
			{
				Load(stream);
			}
		}

		public SwfFile(Stream stream)
		{
			Load(stream);
		}

		public SwfHeader Header { get; private set; }

		/// <summary>
		/// The tags, without the header.
		/// </summary>
		public byte[] Data
		{
			get { return _data; }
		}

		private void Load(Stream stream)
		{
			byte[] file;
			using (MemoryStream ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				file = ms.ToArray();
			}

			bool compressed = file.Length > 8 && file[0] == (byte)'C';
			if (compressed)
			{
				// The movie is read uncompressed, so the ID places are places in the tag bytes.
				using (MemoryStream ms = new MemoryStream())
				{
					ms.Write(file, 0, 8);
					using (InflaterInputStream inflater = new InflaterInputStream(new MemoryStream(file, 8, file.Length - 8)))
					{
						inflater.CopyTo(ms);
					}
					file = ms.ToArray();
				}
				file[0] = (byte)'F';
			}

			long firstTag = -1;
			SwfReader reader = new SwfReader();
			reader.HeaderRead += (s, e) => Header = e.Header;
			reader.TagRead += (s, e) =>
			{
				if (firstTag < 0)
					firstTag = e.Position;
			};
			using (MemoryStream ms = new MemoryStream(file, false))
			{
				reader.Read(new BitStreamReader(ms), false, false);
			}
			if (Header == null || firstTag < 0)
			{
				throw new SwfReaderException("The stream holds no SWF movie");
			}
			if (compressed)
			{
				Header.Signature[0] = (byte)'C';
			}

			_data = new byte[file.Length - firstTag];
			Array.Copy(file, firstTag, _data, 0, _data.Length);
			foreach (SwfReader.IdOffset io in reader.GetIDOffsets())
			{
				_idOffsets.Add(new SwfReader.IdOffset { ID = io.ID, Offset = io.Offset - firstTag });
			}
			_idOffsets.Sort((a, b) => a.Offset.CompareTo(b.Offset));
		}

		/// <summary>
		/// Gives every character a new ID from the manager, in the order the IDs first occur, and
		/// writes the new IDs into the tags. Returns the highest new ID.
		/// </summary>
		public ushort RemapIDs(IDManager manager)
		{
			_remapped.Clear();
			ushort high = 0;
			foreach (SwfReader.IdOffset io in _idOffsets)
			{
				if (!_remapped.ContainsKey(io.ID))
				{
					ushort newID = manager.GetNextID(io.ID);
					_remapped[io.ID] = newID;
					if (newID > high)
						high = newID;
				}
				ushort id = (ushort)_remapped[io.ID];
				_data[io.Offset] = (byte)id;
				_data[io.Offset + 1] = (byte)(id >> 8);
			}
			return high;
		}

		/// <summary>
		/// The ID a character got from the last RemapIDs; an ID that was not remapped comes back
		/// unchanged.
		/// </summary>
		public ushort GetRemappedID(ushort id)
		{
			return _remapped.ContainsKey(id) ? (ushort)_remapped[id] : id;
		}

		/// <summary>
		/// Puts the bytes of the stream (whole tags) in front of the first tag.
		/// </summary>
		public void InsertAfterHeader(Stream stream)
		{
			byte[] insert;
			if (stream is MemoryStream ms)
			{
				insert = ms.ToArray();
			}
			else
			{
				using (MemoryStream copy = new MemoryStream())
				{
					stream.Position = 0;
					stream.CopyTo(copy);
					insert = copy.ToArray();
				}
			}
			byte[] data = new byte[insert.Length + _data.Length];
			Array.Copy(insert, data, insert.Length);
			Array.Copy(_data, 0, data, insert.Length, _data.Length);
			_data = data;
			foreach (SwfReader.IdOffset io in _idOffsets)
			{
				io.Offset += insert.Length;
			}
		}

		/// <summary>
		/// Writes the movie, compressed when the header's signature says so.
		/// </summary>
		public void SaveAs(string fileName)
		{
			using (FileStream output = File.Create(fileName))
			{
				if (Header.Compressed)
					SwfHeader.WriteSwfCompressed(output, Header, _data);
				else
					SwfHeader.WriteSwf(output, Header, _data);
			}
		}
	}
}
