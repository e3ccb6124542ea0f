using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Drawing;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Class representing a SWF Shape
    /// </summary>
    public class Shape : IBitStreamWriteable, IBitStreamReadable
    {
        private ShapeRecordCollection _records = new ShapeRecordCollection();


        /// <summary>
        /// Create a new instance of the Shape class
        /// </summary>
        public Shape()
        {
        }

        /// <summary>
        /// Calculate the bounds of the shape
        /// </summary>
        /// <returns></returns>
        public Rectangle GetBounds()
        {
            // This is the current line width. It widens each point's box so that strokes fall
            // inside the bounds.
            ushort lstyle = 0;
            Rectangle bounds = Rectangle.Empty;
            Point pos = Point.Empty;
            foreach (ShapeRecord record in _records)
            {
                if (record is ShapeRecordChange)
                {
                    // changes in the position
                    ShapeRecordChange change = record as ShapeRecordChange;
                    if (change.LineStyle != null)
                    {
                        // change in the linestyle also, cause of the heaps of different classes and such
                        if (change.LineStyle is LineStyle)
                        {
                            lstyle = ((LineStyle)change.LineStyle).Width;
                        }
                        else
                        {
                            Zaldaren.SwfSource.Tags.Morphs.MorphLineStyle morphStyle = (Zaldaren.SwfSource.Tags.Morphs.MorphLineStyle)change.LineStyle;
                            // A morph line style can change width, so the larger of the two widths
                            // bounds both frames.
                            lstyle = Math.Max(morphStyle.StartWidth, morphStyle.EndWidth);
                        }
                    }
                    if (change.Move)
                    {
                        // move command, set position first
                        if (!bounds.IsEmpty)
                        {
                            // Each point contributes a box lstyle wide centred on it. For a width
                            // of 20 at (100,50), the box is (90,40) with size 20x20.
                            bounds = Rectangle.Union(bounds, new Rectangle(change.MoveTo - new Size(lstyle / 2, lstyle / 2), new Size(lstyle, lstyle)));
                            pos = change.MoveTo;
                        }
                        else
                        {
                            bounds = new Rectangle(change.MoveTo - new Size(lstyle / 2, lstyle / 2), new Size(lstyle, lstyle));
                            pos = change.MoveTo;
                        }
                    }
                }
                else if (record is ShapeRecordStraight)
                {
                    // straight record, union with previous recordbounds
                    pos += ((ShapeRecordStraight)record).Offset;
                    // Offsets are relative, so the position builds up one record after another.
                    bounds = Rectangle.Union(bounds, new Rectangle(pos - new Size(lstyle / 2, lstyle / 2), new Size(lstyle, lstyle)));
                }
                else if (record is ShapeRecordCurved)
                {
                    // same as above, but we dont know if the control point or the anchor point is outside, so both has to be tested
                    pos += ((ShapeRecordCurved)record).OffsetControl;
                    // The control point lies outside the curve, so including it gives a bound that
                    // may be larger than the curve itself.
                    bounds = Rectangle.Union(bounds, new Rectangle(pos - new Size(lstyle / 2, lstyle / 2), new Size(lstyle, lstyle)));
                    pos += ((ShapeRecordCurved)record).OffsetAnchor;
                    bounds = Rectangle.Union(bounds, new Rectangle(pos - new Size(lstyle / 2, lstyle / 2), new Size(lstyle, lstyle)));
                }
            }

            return bounds;
        }

        /// <summary>
        /// Get/sets a collection of shape records
        /// </summary>
        public ShapeRecordCollection Records
        {
            get { return _records; }
            set { _records = value; }
        }

        /// <summary>
        /// Write this shape to a SWF
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public virtual void Write(BitStreamWriter writer)
        {
            ushort fillBits, lineBits;
            // The index widths come from the style lists set in the "fillStyles" and "lineStyles"
            // context entries, which the caller must set before writing.
            fillBits = (ushort)Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)((IList)writer.Context["fillStyles"]).Count);
            lineBits = (ushort)Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)((IList)writer.Context["lineStyles"]).Count);

            writer.WriteBits(fillBits, 4);
            writer.WriteBits(lineBits, 4);

            // The change records size their style indices from the 4-bit widths written above.
            writer.Context["fillBits"] = (int)fillBits;
            writer.Context["lineBits"] = (int)lineBits;
            writer.Write(_records);
        }

        /// <summary>
        /// Populate the shape from the BitstreamReader
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public virtual void Read(BitStreamReader reader)
        {
            // current fillbit
            reader.Context["fillBits"] = (int)reader.ReadBits(4);
            reader.Context["lineBits"] = (int)reader.ReadBits(4);

            reader.Read(_records);
        }
    }
}
