using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// Glyphs keyed by character, with lookups by position following ascending character order.
	/// </summary>
	public sealed class GlyphTable : DictionaryBase 
	{
		/// <summary>
		/// Key order maintainer.
		/// </summary>
		private ArrayList _keys = new ArrayList();

		/// <summary>
		/// Add an item to the table.
		/// </summary>
		/// <param name="code">Dictionary key.</param>
		/// <param name="glyph">Dictionary value.</param>
		public void Add(char code, Glyph glyph)
		{
			_keys.Add(code);
			Dictionary.Add(code, glyph); 
		}

		/// <summary>
		/// Remove an item from the table.
		/// </summary>
		/// <param name="code">Dictionary key.</param>
		public void Remove(char code)
		{
			_keys.Remove(code);
			Dictionary.Remove(code); 
		}

		/// <summary>
		/// Get the index for a key in the sorted key list.
		/// </summary>
		/// <param name="code">Dictionary key.</param>
		/// <returns>Numeric index for the element.</returns>
		public int IndexOf(char code)
		{
			// Positions come from the sorted key list, so the result reflects character order
			// rather than insertion order; a missing key gives -1.
			return ((IList)Keys).IndexOf(code);
		}

		/// <summary>
		/// Gets the key for an index position in the sorted key list.
		/// </summary>
		/// <param name="index">Numeric index.</param>
		/// <returns>Key value at index position.</returns>
		public char GetCharAtIndex(int index)
		{
			// Index 0 is the lowest character code present; an index outside the key count throws.
			return (char)((IList)Keys)[index]; 
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		/// <param name="code">Dictionary key.</param> 
		public Glyph this [char code] 
		{
			get{return (Glyph) Dictionary[code];}
			set
			{ 
				// If the value is null, then this key is new and
				// needs to be added to the key order maintainer.
				if(Dictionary[code] == null)
				{
					_keys.Add(code);
				}
				Dictionary[code] = value;
			} 
		}

		/// <summary>
		/// Checks to see if a key exists in the collection.
		/// </summary>
		/// <param name="code">Key to check for.</param>
		/// <returns>Existential state of key.</returns>
		public bool Contains(char code) 
		{ 
			return Dictionary.Contains(code); 
		} 

		/// <summary>
		/// Gets a sorted list of the dictionary keys.
		/// </summary>
		public ICollection Keys 
		{ 
			get 
			{ 
				// Rebuilt on every read by copying the whole table, so callers looping over
				// IndexOf or GetCharAtIndex pay for a full sort each call.
				SortedList sl = new SortedList(this);
				return (ICollection) sl.GetKeyList(); 
			}
		} 
 
		/// <summary>
		/// Gets a collection of the values in the dictionary.
		/// </summary>
		public ICollection Values 
		{ 
			get { return Dictionary.Values; } 
		} 
	} 
}
