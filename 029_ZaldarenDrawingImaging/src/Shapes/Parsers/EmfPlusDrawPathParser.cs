/*
 * Turns a draw-path record into the border of a shape that an earlier object record placed in the
 * shared object table. Parse finds the shape by the path object id and the pen by the pen id. It
 * then builds a LineModel from the pen's brush, dash pattern, width, unit and join, and sets
 * arrowheads from any custom caps. In this class the context's world matrix is read only for
 * world-unit pen widths.
 */
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using Zaldaren.Utility;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusDrawPathParser : IShapeRecordParser
	{
		public EmfPlusDrawPathRecord Record { get; set; }

		const float emPerPoint = 0.0836458f;
		const float documentPerInch = 300f;
		const float pointsPerInch = 72f;
		const float millimetersPerInch = 25.4f;

		public EmfPlusDrawPathParser(EmfPlusDrawPathRecord record)
		{
			Record = record;
		}

		/// <inheritdoc />
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			// EmfPlusObjectParser stores a path as its ShapeBase but a pen as the whole object
			// record, so the pen's type is checked through the record's flags.
			ShapeBase shape = metafileShapeContext.EmfObjectTable[Record.Flags.PathObjectId] as ShapeBase;
			EmfPlusObjectRecord penRecord = metafileShapeContext.EmfObjectTable[(int)Record.PenId] as EmfPlusObjectRecord;
			
			if (shape == null)
			{
				throw new System.Exception("Emf Conversion failure: Fill Path refers to a null or non-shape index in the object table.");
			}

			if (penRecord.Flags.ObjectType != EmfPlusObjectType.Pen)
			{
				throw new System.Exception("Emf Conversion failure: Pen refers to a null or non-pen index in the object table.");
			}

			EmfPlusPenRecord record = penRecord.ObjectData as EmfPlusPenRecord;

			// A null pen record leaves here and the shape stays unstroked; every line style
			// reaches the border, with its dash type taken from the pen data.
			if (record == null)
			{
				return;
			}

			FillModel? fill = FillModel.GetFillModelFromBrush(record.Brush);

			// A missing or transparent brush would draw nothing, so the shape keeps its previous
			// border.
			if (fill?.IsTransparent ?? true)
			{
				return;
			}

			// Width and WidthUnitIsInches both switch on the pen unit, so a new unit needs a case
			// in each.
			shape.Border = new LineModel
			{
				Type = LineType.Solid,
				DashType = GetDashType(record.PenData),
				Fill = fill,
				Width = GetPenRecordWidthInPoints(metafileShapeContext, record),
				WidthUnitIsInches = IsBorderInInches(record),
				JoinType = GetJoinType(record),
			};

			ParseArrows(record.PenData, shape);
		}

		/// <summary>
		/// Matches the entry count first, then the first entry with tolerance. Six entries give
		/// LongDashDotDot. Four give LongDashDot if the first exceeds 4, else DashDot. Any other
		/// count goes by the first entry, so [3, 1] gives SquareDot. Null data or no match gives
		/// Solid.
		/// </summary>
		DashType GetDashType(EmfPlusPenData penData)
		{
			if (penData.DashedLineData != null)
			{
				if (penData.DashedLineData.Count == 6)
				{
					return DashType.LongDashDotDot;
				}

				if (penData.DashedLineData.Count == 4)
				{
					if (FloatingPointHelper.GreaterThan(penData.DashedLineData[0], 4))
					{
						return DashType.LongDashDot;
					}

					return DashType.DashDot;
				}

				if (FloatingPointHelper.Equal(penData.DashedLineData[0], 1))
				{
					return DashType.RoundDot;
				}

				if (FloatingPointHelper.Equal(penData.DashedLineData[0], 3))
				{
					return DashType.SquareDot;
				}

				if (FloatingPointHelper.Equal(penData.DashedLineData[0], 4))
				{
					return DashType.Dash;
				}

				if (FloatingPointHelper.Equal(penData.DashedLineData[0], 8))
				{
					return DashType.LongDash;
				}
			}

			return DashType.Solid;
		}

		/// <summary>
		/// Runs after Border is set. A side without a custom cap keeps the LineModel defaults, and
		/// GetArrowSize gives Size1 for any cap.
		/// </summary>
		void ParseArrows(EmfPlusPenData penData, ShapeBase targetShape)
		{
			if (penData.PenDataFlags.HasCustomStartCap)
			{
				targetShape.Border!.BeginArrowType = GetArrowType(penData.CustomStartCapData);
				targetShape.Border!.BeginArrowSize = GetArrowSize(penData.CustomStartCapData);
			}

			if (penData.PenDataFlags.HasCustomEndCap)
			{
				targetShape.Border!.EndArrowType = GetArrowType(penData.CustomEndCapData);
				targetShape.Border!.EndArrowSize = GetArrowSize(penData.CustomEndCapData);
			}
		}

		/// <summary>
		/// A default-type cap with a fill path is an oval above 4 points and an arrow at 3. At 4
		/// points it is a diamond when |p0.X|, |p1.Y|, |p2.X| and |p3.Y| are exactly equal, as for
		/// (-2,0),(0,-2),(2,0),(0,2), and a stealth arrow otherwise. A cap with only a line path is
		/// open. Fewer than 3 fill points, or any other cap type, give NoArrow.
		/// </summary>
		ArrowType GetArrowType(EmfPlusCustomLineCap lineCap)
		{
			if (lineCap.Type == EmfPlusCustomLineCapDataType.Default)
			{
				EmfPlusCustomLineCapData customLineCapData = lineCap.CustomLineCapData as EmfPlusCustomLineCapData;

				if (customLineCapData.Flags.HasFillPath)
				{
					if (customLineCapData.FillPath.PathPointCount > 4)
					{
						return ArrowType.OvalArrow;
					}

					if (customLineCapData.FillPath.PathPointCount == 3)
					{
						return ArrowType.Arrow;
					}

					if (customLineCapData.FillPath.PathPointCount == 4)
					{
						if (System.Math.Abs(customLineCapData.FillPath.PathPoints[0].X) == System.Math.Abs(customLineCapData.FillPath.PathPoints[1].Y))
						{
							if (System.Math.Abs(customLineCapData.FillPath.PathPoints[1].Y) == System.Math.Abs(customLineCapData.FillPath.PathPoints[2].X))
							{
								if (System.Math.Abs(customLineCapData.FillPath.PathPoints[2].X) == System.Math.Abs(customLineCapData.FillPath.PathPoints[3].Y))
								{
									return ArrowType.DiamondArrow;
								}
							}
						}

						return ArrowType.StelthArrow;
					}
				}
				else if (customLineCapData.Flags.HasLinePath)
				{
					return ArrowType.OpenArrow;
				}
			}

			return ArrowType.NoArrow;
		}

		ArrowSize GetArrowSize(EmfPlusCustomLineCap lineCap)
		{
			return ArrowSize.Size1;
		}

		/// <summary>
		/// Inch, Document, Millimeter and Point yield inches, matching IsBorderInInches. Pixel and
		/// unknown units pass the width through, and Display gives 0. For World, a width of 2 under
		/// a 10x scale becomes 20, then 20 × 0.0836458 ≈ 1.67.
		/// </summary>
		static float GetPenRecordWidthInPoints(MetafileShapeContext metafileShapeContext, EmfPlusPenRecord record)
		{
			switch (record.PenData.PenUnit)
			{
				case EmfPlusUnitType.Display:
					return 0;

				case EmfPlusUnitType.Document:
					return record.PenData.PenWidth / documentPerInch;

				case EmfPlusUnitType.Inch:
					return record.PenData.PenWidth;

				case EmfPlusUnitType.Millimeter:
					return record.PenData.PenWidth / millimetersPerInch;

				case EmfPlusUnitType.Pixel:
					return record.PenData.PenWidth;

				case EmfPlusUnitType.Point:
					return record.PenData.PenWidth / pointsPerInch;

				case EmfPlusUnitType.World:
					PointF[] pointF = new PointF[]
					{
						new PointF(record.PenData.PenWidth, 0)
					};

					// TransformVectors ignores the matrix's translation. Abs keeps a mirrored axis
					// from giving a negative width.
					metafileShapeContext.Matrix.TransformVectors(pointF);
					return System.Math.Abs(pointF[0].X * emPerPoint);

				default:
					return record.PenData.PenWidth;
			}
		}

		static bool IsBorderInInches(EmfPlusPenRecord record)
		{
			switch (record.PenData.PenUnit)
			{
				case EmfPlusUnitType.Inch:
				case EmfPlusUnitType.Document:
				case EmfPlusUnitType.Millimeter:
				case EmfPlusUnitType.Point:
					return true;

				default:
					return false;
			}
		}

		static JoinType GetJoinType(EmfPlusPenRecord record)
		{
			switch (record.PenData.Join)
			{
				case EmfPlusLineJoinType.Bevel:
					return JoinType.Bevel;

				case EmfPlusLineJoinType.MiterClipped:
				case EmfPlusLineJoinType.Miter:
					return JoinType.Miter;

				case EmfPlusLineJoinType.Round:
					return JoinType.Round;

				default:
					return JoinType.Miter;
			}
		}
	}
}
