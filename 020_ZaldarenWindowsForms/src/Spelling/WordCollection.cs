using System;
using System.Collections;

namespace Zaldaren.Windows.Forms.Spelling
{
	/// <summary>
	/// A strongly typed collection of AutoCorrectWord items.
	/// </summary>
	public class WordCollection : CollectionBase
	{

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="word">The AutoCorrectWord to be added to the 
		/// collection.</param>
		public int Add(AutoCorrectWord word)
		{
			// Returns the new item's index. Duplicates are allowed, and a null word throws
			// ArgumentNullException from CollectionBase validation.
			return this.List.Add(word);
		} 

		/// <summary>
		/// Add an item to the collection at a set index.
		/// </summary>
		/// <param name="index">Index at which to insert the item.</param>
		/// <param name="word">The AutoCorrectWord to be added to the 
		/// collection.</param>
		public void Insert(int index, AutoCorrectWord word)
		{
			this.List.Insert(index, word);
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="word">The AutoCorrectWord to be 
		/// removed from the collection.</param>
		public void Remove(AutoCorrectWord word)
		{
			// CollectionBase throws ArgumentException when removing an item it does not hold, so
			// this check makes removing an absent word a no-op.
			if(this.List.Contains(word))
				this.List.Remove(word);
		}

		/// <summary>
		/// Gets or sets an item in the collection.
		/// </summary>
		public AutoCorrectWord this[int index]
		{
			get{return (AutoCorrectWord)this.List[index];}
			set{this.List[index] = value;}
		}
		
		public int IndexOf(AutoCorrectWord word)
		{
			// Matches use the item's Equals and return -1 when the word is absent.
			return this.List.IndexOf(word);
		}

		/// <summary>
		/// Tests whether the collection contains the given 
		/// AutoCorrectWord.
		/// </summary>
		/// <param name="word">The AutoCorrectWord to test for.</param>
		/// <returns><c>true</c> if given AutoCorrectWord exists in the collection; otherwise 
		/// <c>false</c>.</returns>
		public bool Contains(AutoCorrectWord word)
		{
			return this.List.Contains(word);
		}

		/// <summary>
		/// Copies the contents of this collection to an arrays.
		/// </summary>
		/// <param name="array">The array to copy this collection to.</param>
		/// <param name="index">The index to start at.</param>
		public void CopyTo(AutoCorrectWord[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
	}
}
