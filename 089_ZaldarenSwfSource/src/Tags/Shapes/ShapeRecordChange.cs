/*
 * Represents the non-edge shape record that can move the pen, select fill and line styles, and
 * introduce new style lists. It is serialized as five flag bits followed by only the fields those
 * flags enable. Styles are written as 1-based indices into the lists held in the stream's Context
 * under "fillStyles" and "lineStyles", using the widths in "fillBits" and "lineBits", which
 * Shape.Write and Shape.Read set beforehand. When a DefineShape-family tag carries new styles,
 * this record replaces all four Context entries, so every later record in the shape indexes into
 * the new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Class representing a 'changerecord' in a SWF
    /// </summary>
    public sealed class ShapeRecordChange : ShapeRecord
    {
        System.Drawing.Point _moveTo;
        /// <summary>
        /// Style references are objects taken from the current Context style lists, not indices;
        /// null means no style and is stored as index 0.
        /// </summary>
        FillStyleBase _fillStyle0;
        bool _changeFillStyle0;
        bool _changeFillStyle1;
        bool _changeLineStyle;
        bool _move;
        FillStyleBase _fillStyle1;
        LineStyleBase _lineStyle;
        /// <summary>
        /// Style lists this record introduces. When either one is non-empty, the record writes
        /// both, and they become the current lists for later records.
        /// </summary>
        FillStyleCollection _fillStyles = new FillStyleCollection();
        LineStyleCollection _lineStyles = new LineStyleCollection();

        /// <summary>
        /// Create a new instance of the ShapeRecordChange class
        /// </summary>
        public ShapeRecordChange()
        {
        }

        /// <summary>
        /// Create a new ShapeRecordChange
        /// </summary>
        public ShapeRecordChange(System.Drawing.Point moveTo)
        {
            // move to
            _moveTo = moveTo;
            // Each constructor that takes a point sets the move flag so the point is written; the
            // parameterless constructor leaves every flag false.
            _move = true;
        }

        /// <summary>
        /// Set one fillstyle
        /// </summary>
        public ShapeRecordChange(System.Drawing.Point moveTo, FillStyleBase fillStyle)
        {
            _moveTo = moveTo;
            _move = true;
            _fillStyle0 = fillStyle;
            _changeFillStyle0 = true;
        }

        /// <summary>
        /// Set one fillstyle and one linestyle
        /// </summary>
        public ShapeRecordChange(System.Drawing.Point moveTo, FillStyleBase fillStyle, LineStyleBase lineStyle)
        {
            _moveTo = moveTo;
            _move = true;
            _fillStyle0 = fillStyle;
            _lineStyle = lineStyle;
            _changeLineStyle = true;
            _changeFillStyle0 = true;
        }

        /// <summary>
        /// ShapeRecordCollection.Read checks this together with the move and three change flags,
        /// and treats a record with all of them false as the end of the shape.
        /// </summary>
        public bool NewStyles
        {
            get { return _lineStyles.Count > 0 || _fillStyles.Count > 0; }
        }

        /// <summary>
        /// Change two fillstyles and one linestyle
        /// </summary>
        public ShapeRecordChange(System.Drawing.Point moveTo, FillStyleBase fillStyle0, LineStyleBase lineStyle, FillStyleBase fillStyle1)
        {
            // change 
            _moveTo = moveTo;
            _move = true;

            _fillStyle0 = fillStyle0;
            _lineStyle = lineStyle;
            _fillStyle1 = fillStyle1;

            _changeLineStyle = true;
            _changeFillStyle0 = true;
            _changeFillStyle1 = true;
        }

        /// <summary>
        /// Get/Sets the movement point
        /// </summary>
        public System.Drawing.Point MoveTo
        {
            get { return _moveTo; }
            // Setting MoveTo also turns the move flag on; only the Move setter can turn it off
            // again.
            set
            {
                _moveTo = value;
                _move = true;
            }
        }

        /// <summary>
        /// Get/sets the FillStyle0
        /// </summary>
        public FillStyleBase FillStyle0
        {
            get { return _fillStyle0; }
            set { _fillStyle0 = value; }
        }

        /// <summary>
        /// Should FillStyle0 be changed
        /// </summary>
        public bool ChangeFillStyle0
        {
            get { return _changeFillStyle0; }
            set { _changeFillStyle0 = value; }
        }

        /// <summary>
        /// Should FillStyle1 be changed
        /// </summary>
        public bool ChangeFillStyle1
        {
            get { return _changeFillStyle1; }
            set { _changeFillStyle1 = value; }
        }

        /// <summary>
        /// Should linestyle be changed
        /// </summary>
        public bool ChangeLineStyle
        {
            get { return _changeLineStyle; }
            set { _changeLineStyle = value; }
        }

        /// <summary>
        /// Move?
        /// </summary>
        public bool Move
        {
            get { return _move; }
            set { _move = value; }
        }

        /// <summary>
        /// Get/Sets FillStyle1
        /// </summary>
        public FillStyleBase FillStyle1
        {
            get { return _fillStyle1; }
            set { _fillStyle1 = value; }
        }

        /// <summary>
        /// Get/sets LineStyle
        /// </summary>
        public LineStyleBase LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        /// <summary>
        /// Write the record to a writer
        /// </summary>
        /// <param name="writer">BitstreamWriter to write to</param>
        public override void Write(BitStreamWriter writer)
        {
            // The new-styles bit is derived from the collections, so adding any fill or line style
            // to this record makes it write both lists.
            bool newStyles = _fillStyles.Count > 0 || _lineStyles.Count > 0;

            // type
            writer.Write(false);
            // new styles
            writer.Write(newStyles);
            // test change fillstyle
            writer.Write(_changeLineStyle);
            // Fill style 1 is written before fill style 0, the same order Read uses. The leading
            // false bit marks a non-edge record and is consumed by ShapeRecordCollection.Read, not
            // by Read here.
            writer.Write(_changeFillStyle1);
            writer.Write(_changeFillStyle0);

            // move?
            writer.Write(_move);
            if (_move)
            {
                // Writes both coordinates with a 5-bit size prefix; Read recovers them with
                // ReadPackedSDWords(5, 0, 2).
                writer.WritePackedBits(new int[] { _moveTo.X, _moveTo.Y }, 5);
            }



            // set index bit counts
            if (writer.Context["fillBits"] == null)
                writer.Context["fillBits"] = Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)_fillStyles.Count);
            // Like the fill width above, this fallback uses the record's own style count only when
            // neither Shape.Write nor an earlier record has stored a width.
            if (writer.Context["lineBits"] == null)
                writer.Context["lineBits"] = Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)_lineStyles.Count);

            // Context values may be stored as boxed int, and an unboxing cast straight to ushort
            // would throw InvalidCastException, so Convert.ToUInt16 is used.
            UInt16 fillBits = Convert.ToUInt16(writer.Context["fillBits"]);
            UInt16 lineBits = Convert.ToUInt16(writer.Context["lineBits"]);

            // find styles
            if (_changeFillStyle0)
            {
                // IndexOf plus one gives the 1-based slot. The first style in the list is written
                // as 1, and a style not found in the list gives -1 + 1 = 0, which Read turns back
                // into null.
                writer.WriteBits((UInt16)(((System.Collections.IList)writer.Context["fillStyles"]).IndexOf(_fillStyle0) + 1), fillBits);
            }
            if (_changeFillStyle1)
            {
                writer.WriteBits((UInt16)(((System.Collections.IList)writer.Context["fillStyles"]).IndexOf(_fillStyle1) + 1), fillBits);
            }
            if (_changeLineStyle)
            {
                writer.WriteBits((UInt16)(((System.Collections.IList)writer.Context["lineStyles"]).IndexOf(_lineStyle) + 1), lineBits);
            }

            // styles
            if (writer.Context["tag"] is SwfSource.Tags.Shapes.DefineShape && newStyles)
            {
                // write new styles
                writer.Align();

                // Fill styles precede line styles, matching Read, and the Align before them puts
                // both lists on a byte boundary.
                writer.Write(_fillStyles);
                writer.Write(_lineStyles);

                // count
                writer.Context["fillBits"] = Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)_fillStyles.Count);
                writer.Context["lineBits"] = Zaldaren.SwfSource.BitOps.GetUsedBits((ushort)_lineStyles.Count);
                // From here on, the indices written by later records refer to these new lists and
                // widths.
                writer.Context["fillStyles"] = _fillStyles;
                writer.Context["lineStyles"] = _lineStyles;

                // write fill/line bits
                writer.WriteBits(BitOps.GetUsedBits((UInt32)_fillStyles.Count), 4);
                // These 4-bit widths equal the values just stored in Context, so the reader's
                // Context widths match the writer's.
                writer.WriteBits(BitOps.GetUsedBits((UInt32)_lineStyles.Count), 4);
            }
        }

        /// <summary>
        /// Read the record from a reader
        /// </summary>
        /// <param name="reader">BitstreamReader to read from</param>
        public override void Read(BitStreamReader reader)
        {
            // new styles
            bool newStyles = reader.ReadBit();
            // test change fillstyle
            this._changeLineStyle = reader.ReadBit();
            this._changeFillStyle1 = reader.ReadBit();
            this._changeFillStyle0 = reader.ReadBit();
            // move?
            _move = reader.ReadBit();

            // move?
            if (_move)
            {
                // Two signed coordinates with a 5-bit size prefix, the layout that WritePackedBits
                // uses in Write.
                int[] ret = reader.ReadPackedSDWords(5, 0, 2);
                _moveTo = new System.Drawing.Point(ret[0], ret[1]);

            }

            // The widths come from Shape.Read or from a preceding record that introduced new
            // styles.
            UInt16 fillBits = Convert.ToUInt16(reader.Context["fillBits"]);
            UInt16 lineBits = Convert.ToUInt16(reader.Context["lineBits"]);
            // find styles
            if (_changeFillStyle0)
            {
                // Stored values are 1-based: 0 yields i = -1 and a null style, and 3 yields the
                // element at index 2. An index past the end of the list makes the indexer throw.
                int i = (int)reader.ReadBits(fillBits) - 1;
                if (i >= 0)
                {
                    this._fillStyle0 =
                        (FillStyleBase)((System.Collections.IList)reader.Context["fillStyles"])[i];
                }
                else
                {
                    this._fillStyle0 = null;
                }
            }
            if (_changeFillStyle1)
            {
                int i = (int)reader.ReadBits(fillBits) - 1;
                if (i >= 0)
                {
                    this._fillStyle1 =
                (FillStyleBase)((System.Collections.IList)reader.Context["fillStyles"])[i];
                }
                else
                {
                    this._fillStyle1 = null;
                }
            }
            if (_changeLineStyle)
            {
                int i = (int)reader.ReadBits(lineBits) - 1;
                if (i >= 0)
                {
                    this._lineStyle =
                (LineStyleBase)((System.Collections.IList)reader.Context["lineStyles"])[i];
                }
                else
                {
                    this._lineStyle = null;
                }
            }

            // DefineShape2, DefineShape3 and DefineShape4 all derive from DefineShape, so this
            // test admits every shape tag of that family; under any other tag the new-styles bit
            // is ignored.
            if (reader.Context["tag"] is SwfSource.Tags.Shapes.DefineShape && newStyles)
            {
                // read new styles
                reader.Align();

                reader.Read(_fillStyles);
                reader.Read(_lineStyles);

                // Later records resolve their indices against these lists and against the widths
                // read next.
                reader.Context["fillStyles"] = _fillStyles;
                reader.Context["lineStyles"] = _lineStyles;

                // read fill/line bits
                reader.Context["fillBits"] = (int)reader.ReadBits(4);
                reader.Context["lineBits"] = (int)reader.ReadBits(4);

            }
        }
    }

}
