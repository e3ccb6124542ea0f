/*
 * Turns a classic EMF pen record into a LineModel and stores it in the object table under the
 * record's pen index, without adding any shape. The pen color becomes a solid fill. Dash, join and
 * cap come from the pen style flags, each checked in a fixed order in which the first set flag
 * wins.
 */
using Zaldaren.Drawing.Imaging.Shapes.Records;
using System.Linq;
using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class ExtCreatePenParser : IShapeRecordParser
	{
		public EmfExtCreatePenRecord Record { get; set; }

		public ExtCreatePenParser(EmfExtCreatePenRecord record)
		{
			Record = record;
		}

		/// <inheritdoc />
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			// Width is PenWidth divided by 4 and is not in inches, so a pen width of 8 gives 2.
			var lineModel = new LineModel
			{
				Fill = new FillModel()
				{
					Type = FillType.Solid,
					SolidColor = Record.PenRecord.ColorRef
				},
				DashType = GetDashType(),
				JoinType = GetJoinType(),
				CapType = GetCapType(),
				WidthUnitIsInches = false,
				Width = Record.PenRecord.PenWidth / 4f,
			};

			metafileShapeContext.EmfObjectTable[(int)Record.PenIndex] = lineModel;
		}

		/// <summary>
		/// Solid and inside-frame take precedence over every dash flag. For a user style, 6 entries
		/// give LongDashDotDot, and 4 give LongDashDot when the first exceeds 4, else DashDot.
		/// Other counts go by the first entry with exact comparison, so entries [8, 3] give
		/// LongDash. Anything unmatched is Solid.
		/// </summary>
		internal DashType GetDashType()
		{
			if (Record.PenRecord.PenStyle.HasSolid || Record.PenRecord.PenStyle.HasInsideFrame)
			{
				return DashType.Solid;
			}

			if (Record.PenRecord.PenStyle.HasDot || Record.PenRecord.PenStyle.HasAlternate)
			{
				return DashType.RoundDot;
			}

			if (Record.PenRecord.PenStyle.HasDash)
			{
				return DashType.Dash;
			}

			if (Record.PenRecord.PenStyle.HasDashDot)
			{
				return DashType.DashDot;
			}

			if (Record.PenRecord.PenStyle.HasDashDotDot)
			{
				return DashType.LongDashDotDot;
			}

			if (Record.PenRecord.PenStyle.HasUserStyle)
			{
				if (Record.PenRecord.StyleEntries.Count() == 6)
				{
					return DashType.LongDashDotDot;
				}

				if (Record.PenRecord.StyleEntries.Count() == 4)
				{
					if (Record.PenRecord.StyleEntries[0] > 4)
					{
						return DashType.LongDashDot;
					}

					return DashType.DashDot;
				}

				if (Record.PenRecord.StyleEntries[0] == 8)
				{
					return DashType.LongDash;
				}

				if (Record.PenRecord.StyleEntries[0] == 4)
				{
					return DashType.Dash;
				}

				if (Record.PenRecord.StyleEntries[0] == 3)
				{
					return DashType.SquareDot;
				}

				if (Record.PenRecord.StyleEntries[0] == 1)
				{
					return DashType.RoundDot;
				}
			}

			return DashType.Solid;
		}

		/// <summary>
		/// Bevel takes precedence over miter and round, and with no join flag set the join is
		/// Miter.
		/// </summary>
		private JoinType GetJoinType()
		{
			if (Record.PenRecord.PenStyle.HasJoinBevel)
			{
				return JoinType.Bevel;
			}

			if (Record.PenRecord.PenStyle.HasJoinMiter)
			{
				return JoinType.Miter;
			}

			if (Record.PenRecord.PenStyle.HasJoinRound)
			{
				return JoinType.Round;
			}

			return JoinType.Miter;
		}

		/// <summary>
		/// Round is checked first and is also the result when no end-cap flag is set.
		/// </summary>
		private CapType GetCapType()
		{
			if (Record.PenRecord.PenStyle.HasEndcapRound)
			{
				return CapType.Round;
			}

			if (Record.PenRecord.PenStyle.HasEndcapFlat)
			{
				return CapType.Flat;
			}

			if (Record.PenRecord.PenStyle.HasEndcapSquare)
			{
				return CapType.Square;
			}

			return CapType.Round;
		}
	}
}
