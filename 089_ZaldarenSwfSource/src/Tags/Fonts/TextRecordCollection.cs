using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Fonts
{
    /// <summary>
    /// A collection of TextRecords
    /// </summary>
    public sealed class TextRecordCollection : CollectionBase
    {
        /// <summary>
        /// Add a TextRecord.
        /// </summary>
        /// <param name="style">The TextRecord to add.</param>
        /// <returns>The index position of the TextRecord.</returns>
        public int Add(TextRecord style)
        {
            // The returned index is the position the record took in the underlying list, so it
            // equals the count before the call.
            return List.Add(style);
        }

        /// <summary>
        /// Insert a TextRecord.
        /// </summary>
        /// <param name="i">The position to insert at.</param>
        /// <param name="value">The TextRecord to insert.</param>
        public void Insert(int i, TextRecord value)
        {
            // Insert accepts i from zero up to Count; inserting at Count appends, and larger or
            // negative indices throw.
            List.Insert(i, value);
        }

        /// <summary>
        /// Remove a TextRecord.
        /// </summary>
        /// <param name="value">The TextRecord to remove.</param>
        public void Remove(TextRecord value)
        {
            // Removing a record that is not in the collection does nothing; only the first
            // matching entry is removed.
            List.Remove(value);
        }

        /// <summary>
        /// A TextRecord.
        /// </summary>
        public TextRecord this[int i]
        {
            // The cast means the indexer always yields a TextRecord or null, because the typed
            // Add, Insert and setter are the only public ways to store items.
            get { return (TextRecord)List[i]; }
            set { List[i] = value; }
        }

        /// <summary>
        /// Find the index of a TextRecord.
        /// </summary>
        /// <param name="s">The TextRecord to look for.</param>
        /// <returns>The index of the TextRecord.</returns>
        public int IndexOf(TextRecord s)
        {
            return List.IndexOf(s);
        }
    }
}
