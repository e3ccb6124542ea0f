using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// FillStyle collection
    /// </summary>
    public sealed class FillStyleCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Add a new fillstyle to the collection
        /// </summary>
        /// <param name="style">FillStyle to add</param>
        /// <returns>Index FillStyle added at</returns>
        public int Add(FillStyle style)
        {
            return List.Add(style);
        }

        /// <summary>
        /// Insert a new fillstyle, at the specified index
        /// </summary>
        /// <param name="i">index at which to insert</param>
        /// <param name="value">FillStyle to insert</param>
        public void Insert(int i, FillStyle value)
        {
            List.Insert(i, value);
        }

        /// <summary>
        /// Remove the specified FillStyle
        /// </summary>
        /// <param name="value">FillStyle to remove</param>
        public void Remove(FillStyle value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Get/sets the specified FillStyle
        /// </summary>
        public FillStyle this[int i]
        {
            get { return (FillStyle)List[i]; }
            set { List[i] = value; }
        }

        /// <summary>
        /// Write this collection to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public void Write(BitStreamWriter writer)
        {
            // write number of styles
            if (List.Count < 0xff)
            {
                // Counts below 255 fit in one byte. The value 0xff is reserved to mean that a
                // 16-bit count follows, so 255 itself takes the long form.
                writer.Write((byte)List.Count);
            }
            else
            {
                writer.Write((byte)0xff);
                // In the long form, counts above 65535 are truncated by the ushort cast.
                writer.Write((ushort)List.Count);
            }

            // write styles
            foreach (FillStyle style in List)
            {
                writer.Write(style);
            }
        }

        /// <summary>
        /// Get the index of an item in the collection
        /// </summary>
        /// <param name="s">Fillstyle to search for</param>
        /// <returns>index or -1 if not found</returns>
        public int IndexOf(FillStyle s)
        {
            return List.IndexOf(s);
        }

        /// <summary>
        /// Read the collection from the specified BitStreamReader
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public void Read(BitStreamReader reader)
        {
            // number of instances
            int count = reader.ReadByte();
            // max
            if (count == 0xff)
            {
                // The 0xff marker byte means the real count is in the next 16-bit word, for
                // example 0xff followed by 300.
                count = reader.ReadWord();
            }

            // read


            for (int i = 0; i < count; i++)
            {
                byte type = reader.ReadByte();
                FillStyle style;
                // Type 0x00 is a solid fill. Other types are matched against the enums, so the
                // bitmap and gradient enum values must be the on-disk codes and must not overlap.
                if (type == 0x00)
                {
                    style = new SolidFillStyle();
                }
                else if (Enum.IsDefined(typeof(BitmapFillType), (int)type))
                {
                    style = new BitmapFillStyle();
                    ((BitmapFillStyle)style).Type = (BitmapFillType)type;
                }
                else if (Enum.IsDefined(typeof(GradientType), (int)type))
                {
                    style = new GradientFillStyle();
                    ((GradientFillStyle)style).GradientType = (GradientType)type;
                }
                else
                {
                    throw new Exception("Invalid fill style type");
                }

                // The type byte has already been consumed at this point, so each style's Read
                // starts directly after it.
                reader.Read(style);
                Add(style);
            }
        }
    }
}
