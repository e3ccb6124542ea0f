/*
 * Ordered list of GradientRecord stops, stored as a single count byte followed by each record in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// GradientRecordCollection
    /// </summary>
    public sealed class GradientRecordCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
    {

        public int Add(GradientRecord record)
        {
            // Caps Add at 255 records, the largest count the one-byte prefix in Write can hold.
            // With 255 records already present, the 256th Add throws OverflowException.
            if (List.Count >= 0xff)
            {
                throw new OverflowException("Too many gradient records");
            }
            else
            {
                return List.Add(record);
            }
        }

        public void Insert(int i, GradientRecord value)
        {
            List.Insert(i, value);
        }

        public void Remove(GradientRecord value)
        {
            List.Remove(value);
        }

        public GradientRecord this[int i]
        {
            get { return (GradientRecord)List[i]; }
            set { List[i] = value; }
        }

        public int IndexOf(GradientRecord r)
        {
            return List.IndexOf(r);
        }

        public void Write(BitStreamWriter writer)
        {
            writer.Write((byte)List.Count);
            foreach (GradientRecord rec in List)
            {
                writer.Write(rec);
            }
        }

        public void Read(BitStreamReader reader)
        {
            // Clears first, so reading into an existing collection replaces its stops rather than
            // appending to them.
            Clear();


            int count = reader.ReadByte();
            for (int i = 0; i < count; i++)
            {
                GradientRecord rec = new GradientRecord();
                reader.Read(rec);
                // Adds through List directly and skips the limit check in Add; the byte-sized
                // count already keeps the total at 255 or less.
                List.Add(rec);
            }
        }
    }
}
