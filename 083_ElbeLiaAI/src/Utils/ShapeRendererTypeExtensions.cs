/*
 * Translates a ShapeRendererType value into the Type of the matching shape class from the
 * Zaldaren.Design.Shapes.Simple namespaces, so code that holds only the enum can reach the
 * concrete shape type. The single extension method is a stateless lookup. None maps to null, each
 * listed member maps to exactly one shape type, and any value without an arm raises
 * ArgumentOutOfRangeException.
 */
using System;

using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;

namespace ElbeLia.AI.Utils;

/// <summary>
/// The lookup is an extension so that it reads as a member at the call site, as in
/// rendererType.GetShapeType(). Being internal, it can be called only from within this assembly.
/// </summary>
internal static class ShapeRendererTypeExtensions
{
	/// <summary>
	/// Returns null only for ShapeRendererType.None, so callers must check for null before creating
	/// or comparing a shape type from the result. Every other value either yields a non-null Type
	/// or throws, which means a null result never stands for an unrecognised value.
	/// </summary>
	internal static Type? GetShapeType(this ShapeRendererType rendererType)
	{
		// Each arm pairs a member with the class of the same name plus the Shape suffix. For
		// example, Star yields typeof(StarShape), L yields typeof(LShape) and Explosion1 yields
		// typeof(Explosion1Shape). The discard arm catches everything else, such as a member added
		// to the enum without a matching arm here or an integer cast to ShapeRendererType that has
		// no defined name. It throws ArgumentOutOfRangeException carrying the parameter name and
		// the offending value. A new renderer type therefore needs an arm here, or looking it up
		// fails at run time rather than returning null.
		return rendererType switch
		{
			ShapeRendererType.None => null,
			ShapeRendererType.Arc => typeof(ArcShape),
			ShapeRendererType.Bevel => typeof(BevelShape),
			ShapeRendererType.BlockArc => typeof(BlockArcShape),
			ShapeRendererType.Button => typeof(ButtonShape),
			ShapeRendererType.Can => typeof(CanShape),
			ShapeRendererType.CheckBox => typeof(CheckBoxShape),
			ShapeRendererType.CheckMark => typeof(CheckMarkShape),
			ShapeRendererType.Chevron => typeof(ChevronShape),
			ShapeRendererType.Chord => typeof(ChordShape),
			ShapeRendererType.CloudCallout => typeof(CloudCalloutShape),
			ShapeRendererType.Cross => typeof(CrossShape),
			ShapeRendererType.Cube => typeof(CubeShape),
			ShapeRendererType.DiagonalStripe => typeof(DiagonalStripeShape),
			ShapeRendererType.Diamond => typeof(DiamondShape),
			ShapeRendererType.Division => typeof(DivisionShape),
			ShapeRendererType.Donut => typeof(DonutShape),
			ShapeRendererType.DownArrow => typeof(DownArrowShape),
			ShapeRendererType.Equal => typeof(EqualShape),
			ShapeRendererType.Explosion1 => typeof(Explosion1Shape),
			ShapeRendererType.Explosion2 => typeof(Explosion2Shape),
			ShapeRendererType.FoldedCorner => typeof(FoldedCornerShape),
			ShapeRendererType.Frame => typeof(FrameShape),
			ShapeRendererType.HalfFrame => typeof(HalfFrameShape),
			ShapeRendererType.LeftArrow => typeof(LeftArrowShape),
			ShapeRendererType.LeftRightArrow => typeof(LeftRightArrowShape),
			ShapeRendererType.LegacyOvalCallout => typeof(LegacyOvalCalloutShape),
			ShapeRendererType.LegacyRectangularCallout => typeof(LegacyRectangularCalloutShape),
			ShapeRendererType.LegacyRoundedRectangularCallout => typeof(LegacyRoundedRectangularCalloutShape),
			ShapeRendererType.LightningBolt => typeof(LightningBoltShape),
			ShapeRendererType.LineCallout1AccentBar => typeof(LineCallout1AccentBarShape),
			ShapeRendererType.LineCallout1BorderAndAccentBar => typeof(LineCallout1BorderAndAccentBarShape),
			ShapeRendererType.LineCallout1NoBorder => typeof(LineCallout1NoBorderShape),
			ShapeRendererType.LineCallout1 => typeof(LineCallout1Shape),
			ShapeRendererType.LineCallout2AccentBar => typeof(LineCallout2AccentBarShape),
			ShapeRendererType.LineCallout2BorderAndAccentBar => typeof(LineCallout2BorderAndAccentBarShape),
			ShapeRendererType.LineCallout2NoBorder => typeof(LineCallout2NoBorderShape),
			ShapeRendererType.LineCallout2 => typeof(LineCallout2Shape),
			ShapeRendererType.LineCallout3AccentBar => typeof(LineCallout3AccentBarShape),
			ShapeRendererType.LineCallout3BorderAndAccentBar => typeof(LineCallout3BorderAndAccentBarShape),
			ShapeRendererType.LineCallout3NoBorder => typeof(LineCallout3NoBorderShape),
			ShapeRendererType.LineCallout3 => typeof(LineCallout3Shape),
			ShapeRendererType.L => typeof(LShape),
			ShapeRendererType.Merged => typeof(MergedShape),
			ShapeRendererType.Minus => typeof(MinusShape),
			ShapeRendererType.Moon => typeof(MoonShape),
			ShapeRendererType.Multiply => typeof(MultiplyShape),
			ShapeRendererType.NoSymbol => typeof(NoSymbolShape),
			ShapeRendererType.NotchedRightArrow => typeof(NotchedRightArrowShape),
			ShapeRendererType.NotEqual => typeof(NotEqualShape),
			ShapeRendererType.OvalCallout => typeof(OvalCalloutShape),
			ShapeRendererType.Oval => typeof(OvalShape),
			ShapeRendererType.Parallelogram => typeof(ParallelogramShape),
			ShapeRendererType.PentagonArrow => typeof(PentagonArrowShape),
			ShapeRendererType.Pie => typeof(PieShape),
			ShapeRendererType.Plaque => typeof(PlaqueShape),
			ShapeRendererType.Plus => typeof(PlusShape),
			ShapeRendererType.Polygon => typeof(PolygonShape),
			ShapeRendererType.RadioButton => typeof(RadioButtonShape),
			ShapeRendererType.RectangularCallout => typeof(RectangularCalloutShape),
			ShapeRendererType.RightArrow => typeof(RightArrowShape),
			ShapeRendererType.RightTriangle => typeof(RightTriangleShape),
			ShapeRendererType.RoundDiagonalCorner => typeof(RoundDiagonalCornerShape),
			ShapeRendererType.RoundedRectangle => typeof(RoundedRectangleShape),
			ShapeRendererType.RoundedRectangularCallout => typeof(RoundedRectangularCalloutShape),
			ShapeRendererType.RoundSameSideCorner => typeof(RoundSameSideCornerShape),
			ShapeRendererType.RoundSingleCorner => typeof(RoundSingleCornerShape),
			ShapeRendererType.SmileyFace => typeof(SmileyFaceShape),
			ShapeRendererType.SnipAndRoundSingleCorner => typeof(SnipAndRoundSingleCornerShape),
			ShapeRendererType.SnipDiagonalCorner => typeof(SnipDiagonalCornerShape),
			ShapeRendererType.SnipSameSideCorner => typeof(SnipSameSideCornerShape),
			ShapeRendererType.SnipSingleCorner => typeof(SnipSingleCornerShape),
			ShapeRendererType.Star => typeof(StarShape),
			ShapeRendererType.StripedRightArrow => typeof(StripedRightArrowShape),
			ShapeRendererType.Trapezoid => typeof(TrapezoidShape),
			ShapeRendererType.Triangle => typeof(TriangleShape),
			ShapeRendererType.UpArrow => typeof(UpArrowShape),
			ShapeRendererType.UpDownArrow => typeof(UpDownArrowShape),
			_ => throw new ArgumentOutOfRangeException(nameof(rendererType), rendererType, null)
		};
	}
}
