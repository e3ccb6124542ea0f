using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Display
{
    /// <summary>
    /// A collection for ClipActionRecords.
    /// </summary>
    public sealed class ClipActionRecordCollection : CollectionBase
    {
        /// <summary>
        /// Add a ClipActionRecord.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public int Add(ClipActionRecord r)
        {
            // Records are written back in this list order, so the order of addition is the order
            // they appear in the tag.
            return List.Add(r);
        }

        /// <summary>
        /// Insert a ClipActionRecord.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="r"></param>
        public void Insert(int i, ClipActionRecord r)
        {
            // Insert accepts i from zero up to Count; larger or negative indices throw.
            List.Insert(i, r);
        }

        /// <summary>
        /// Remove a ClipActionRecord.
        /// </summary>
        /// <param name="r"></param>
        public void Remove(ClipActionRecord r)
        {
            List.Remove(r);
        }

        /// <summary>
        /// Find the index of a ClipActionRecord.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public int IndexOf(ClipActionRecord r)
        {
            // Returns minus one when the record is absent.
            return List.IndexOf(r);
        }

        /// <summary>
        /// ClipActionRecord
        /// </summary>
        public ClipActionRecord this[ int i ]
        {
            get { return (ClipActionRecord)List[i]; }
            set { List[i] = value; }
        }
    }
}
