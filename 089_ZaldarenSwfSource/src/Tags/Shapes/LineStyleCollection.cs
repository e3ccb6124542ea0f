using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// LineStyle collection
    /// </summary>
    public sealed class LineStyleCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Add a new LineStyle
        /// </summary>
        public int Add(LineStyle style)
        {
            return List.Add(style);
        }

        /// <summary>
        /// Insert a new LineStyle at given index
        /// </summary>
        /// <param name="i">index to insert at</param>
        /// <param name="value">LineStyle to insert</param>
        public void Insert(int i, LineStyle value)
        {
            List.Insert(i, value);
        }

        /// <summary>
        /// Remove the specified LineStyle
        /// </summary>
        public void Remove(LineStyle value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Get/sets the specified LineStyle
        /// </summary>
        public LineStyle this[int i]
        {
            get { return (LineStyle)List[i]; }
            set { List[i] = value; }
        }

        /// <summary>
        /// Get the specified index of the cllection
        /// </summary>
        public int IndexOf(LineStyle s)
        {
            return List.IndexOf(s);
        }

        /// <summary>
        /// Write the collection to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public void Write(BitStreamWriter writer)
        {
            // number of instances
            if (List.Count < 0xff)
            {
                // Uses the same count encoding as fill styles: 0xff is followed by a 16-bit count,
                // including when the count is exactly 255.
                writer.Write((byte)List.Count);
            }
            else
            {
                writer.Write((byte)0xff);
                writer.Write((ushort)List.Count);
            }

            // write styles
            foreach (LineStyle style in List)
            {
                writer.Write(style);
            }
        }

        /// <summary>
        /// FIll the collection from a SWF
        /// </summary>
        public void Read(BitStreamReader reader)
        {
            // Unlike GradientRecordCollection.Read, this does not clear the collection first, so
            // read into a fresh instance.
            int count = reader.ReadByte();
            if (count == 0xff)
            {
                count = reader.ReadWord();
            }
            for (int i = 0; i < count; i++)
            {
                LineStyle style = new LineStyle();
                reader.Read(style);
                Add(style);
            }
        }
    }
}
