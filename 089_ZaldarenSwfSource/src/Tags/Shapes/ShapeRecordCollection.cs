using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// ShapeRecordCollection
    /// </summary>
    public sealed class ShapeRecordCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Add a new ShapeRecord
        /// </summary>
        /// <param name="record">ShapeRecord to add</param>
        /// <returns>Index instance was added at</returns>
        public int Add(ShapeRecord record)
        {
            return List.Add(record);
        }

        /// <summary>
        /// Insert shaperecord at specified index
        /// </summary>
        /// <param name="i">index to insert at</param>
        /// <param name="value">ShapeRecord to instert</param>
        public void Insert(int i, ShapeRecord value)
        {
            List.Insert(i, value);
        }

        /// <summary>
        /// Get the indexof a specified record
        /// </summary>
        /// <param name="r">ShapeRecord to get</param>
        /// <returns>Index</returns>
        public int IndexOf(ShapeRecord r)
        {
            return List.IndexOf(r);
        }

        /// <summary>
        /// Get/sets the specified ShapeRecord
        /// </summary>
        public ShapeRecord this[int i]
        {
            get { return List[i] as ShapeRecord; }
            set { List[i] = value; }
        }

        /// <summary>
        /// Write the collection to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public void Write(BitStreamWriter writer)
        {
            // write all records
            foreach (ShapeRecord record in List)
            {
                writer.Write(record);
            }

            // write an end record if not specified
            if (List.Count == 0 || !(this[List.Count - 1] is ShapeRecordEnd))
            {
                writer.Write(new ShapeRecordEnd());
            }
        }

        /// <summary>
        /// Populate the collection from a SWF BitstreamReader
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public void Read(BitStreamReader reader)
        {
            // The loop ends only on an all-zero change record. A stream without one reads until
            // the reader runs out of data.
            while (true)
            {
                // general record
                if (!reader.ReadBit())
                {
                    // shape record
                    ShapeRecordChange rec = new ShapeRecordChange();
                    reader.Read(rec);

                    // is the record empty?
                    if (!rec.Move && !rec.ChangeLineStyle && !rec.ChangeFillStyle1 && !rec.ChangeFillStyle0 && !rec.NewStyles)
                    {
                        List.Add(new ShapeRecordEnd());

                        break;
                    }

                    List.Add(rec);
                }
                else
                {
                    // edge record
                    if (reader.ReadBit())
                    {
                        // straight
                        ShapeRecordStraight rec = new ShapeRecordStraight();
                        reader.Read(rec);
                        List.Add(rec);
                    }
                    else
                    {
                        // curved
                        ShapeRecordCurved rec = new ShapeRecordCurved();
                        reader.Read(rec);
                        List.Add(rec);
                    }
                }
            }
        }
    }
}
