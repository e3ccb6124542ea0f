/*
 * Pairs a character with a signed 16-bit advance and keeps such entries in a typed list built on
 * CollectionBase, where Add returns the new entry's index and IndexOf returns -1 when the entry is
 * absent.
 */
using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	public sealed class GlyphEntry
	{
		private char _code;
		public char Code
		{
			get{return _code;}
			set{_code = value;}
		}

		private short _advance;
		public short Advance
		{
			get{return _advance;}
			set{_advance = value;}
		}

		public GlyphEntry()
		{
		}
	}

	public sealed class GlyphEntryCollection : CollectionBase 
	{ 
		public int Add(GlyphEntry style) 
		{
			return List.Add(style); 
		}

		public void Insert(int i, GlyphEntry value) 
		{ 
			List.Insert(i, value); 
		} 

		public void Remove(GlyphEntry value) 
		{ 
			List.Remove(value); 
		} 
 
		/// <summary>
		/// Casts on read; an index outside 0..Count-1 throws.
		/// </summary>
		public GlyphEntry this [int i] 
		{ 
			get{ return (GlyphEntry) List[i]; } 
			set { List[i] = value; } 
		}
	
		public int IndexOf(GlyphEntry s) 
		{ 
			return List.IndexOf(s);
		} 
	} 
}
