using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Model
{
    /// <summary>
    /// A model which helps to identify the location of an object within a collection
    /// based on the ordinal positions of objects within a hierarchical collection.
    /// </summary>
    public sealed class IndexPath : IComparable<IndexPath>
    {
        private readonly List<int> indexes;

        /// <summary>
        /// Gets an empty index.
        /// </summary>
        public static IndexPath Empty { get; } = new IndexPath();

        /// <summary>
        /// Initializes a new instance of the IndexPath class.
        /// </summary>
        /// <param name="indexes">The list of indexes.</param>
        public IndexPath(params int[] indexes)
        {
            // Calling with no arguments passes an empty array and gives an empty path; only an
            // explicit null is rejected.
            if (indexes == null)
            {
                throw new ArgumentNullException(nameof(indexes));
            }

            this.indexes = new List<int>(indexes);
        }

        private int Length => indexes.Count;

        private int IndexAtPosition(int position) => indexes[position];

        /// <summary>
        /// Creates an instance of an <see cref="IndexPath"/> by adding an index at the next nested level.
        /// </summary>
        /// <param name="index">The index to add.</param>
        /// <returns>A new instance of <see cref="IndexPath"/>.</returns>
        public IndexPath IndexPathByAddingIndex(int index)
        {
            // Paths never change after construction. Adding an index returns a new path with the
            // list presized to one more than this one.
            var newPath = new IndexPath()
            {
                indexes =
                {
                    Capacity = indexes.Count + 1
                }
            };

            newPath.indexes.AddRange(indexes);
            newPath.indexes.Add(index);

            return newPath;
        }

        /// <inheritdoc />
        public int CompareTo(IndexPath other)
        {
            // Orders paths element by element, and a prefix sorts before any longer path, so the
            // empty path comes first and 1.2 < 1.2.0 < 1.3. other must not be null.
            if (Length == 0)
            {
                return other.Length == 0 ? 0 : -1;
            }

            if (other.Length == 0)
            {
                return 1;
            }

            for (var i = 0; i < Length; i++)
            {
                if (i >= other.Length)
                {
                    break;
                }

                if (IndexAtPosition(i) != other.IndexAtPosition(i))
                {
                    return IndexAtPosition(i).CompareTo(other.IndexAtPosition(i));
                }
            }

            return Length.CompareTo(other.Length);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Join(".", indexes);
        }
    }
}
