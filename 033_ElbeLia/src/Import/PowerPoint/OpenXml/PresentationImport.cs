/*
 * Carries the import state that the PowerPoint import shares: the presentation part, a media store
 * rooted at the given temporary path and, when the presentation defines them, its default text
 * styles. It also builds a fixed table cell style set once, at type initialization, and exposes it
 * as a shared fallback.
 */
using Zaldaren.Design.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Tables;
using ElbeLia.Import.PowerPoint.Text;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint.OpenXml;

internal class PresentationImport {
	public PresentationPart PresentationPart { get; }
	public MediaStore MediaStore { get; }
	public NonListAndListStyles? NonListAndListStyles { get; }

	public PresentationImport(string importTempPath, PresentationPart presentationPart) {
		PresentationPart = presentationPart;
		MediaStore = new MediaStore(importTempPath);
		// The type pattern also rejects a null DefaultTextStyle, so NonListAndListStyles stays
		// null for a presentation without one.
		if (presentationPart.Presentation.DefaultTextStyle is DocumentFormat.OpenXml.Presentation.TextListStyleType defaultTextStyleType) {
			NonListAndListStyles = new NonListAndListStyles(defaultTextStyleType);
		}
	}

	/// <summary>
	/// Built once by the static initializer, so every reader of this field gets the same
	/// TableCellStylesImport instance.
	/// </summary>
	public static readonly TableCellStylesImport FallbackCellTableStyleImport = CreateFallbackTableStyle();

	private static TableCellStylesImport CreateFallbackTableStyle() {
		// The outer border line is 1.0 wide, solid, with a simple compound, flat caps, round joins
		// and no arrowheads, and is filled with scheme color Light1.
		SchemeColorImport borderSchemeColor = new SchemeColorImport(SchemeColorValues.Light1);
		LineImport borderLine = new LineImport(
			true,
			new SolidFillImport(borderSchemeColor),
			1.0f,
			CompoundType.Simple,
			DashType.Solid,
			CapType.Flat,
			JoinType.Round,
			ArrowSize.Size1,
			ArrowType.None,
			ArrowSize.Size1,
			ArrowType.None);

		SolidFillImport headerRowFill = new SolidFillImport(new RgbColorImport(0.91f, 0.92f, 0.93f));
		FontImport headerRowFont = new FontImport(
			new FontSpecification(FontScriptAndCollection.LatinMajor),
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			CapitalizationType.NotSet,
			null,
			new SchemeColorImport(SchemeColorValues.Dark1),
			null,
			null);

		SolidFillImport borderFill = new SolidFillImport(new RgbColorImport(0.8f, 0.82f, 0.85f));
		// Carries only a fill, with no lines and no font; the same instance fills two slots of the
		// style set below.
		CellStyleImport headerRowLowerBorder = new CellStyleImport(topLineImport: null, bottomLineImport: null, leftLineImport: null, rightLineImport: null, insideHorizontalLineImport: null, insideVerticalLineImport: null, fillImport: borderFill, fontImport: null);

		SolidFillImport firstColumnFill = new SolidFillImport(new SchemeColorImport(SchemeColorValues.Accent1));
		FontImport firstColumnFont = new FontImport(
			new FontSpecification(FontScriptAndCollection.LatinMinor),
			null,
			null,
			null,
			true,
			null,
			null,
			null,
			null,
			null,
			CapitalizationType.NotSet,
			null,
			new SchemeColorImport(SchemeColorValues.Light1),
			null,
			null);
		CellStyleImport firstColumnEndBorder = new CellStyleImport(topLineImport: null, bottomLineImport: null, leftLineImport: null, rightLineImport: null, insideHorizontalLineImport: null, insideVerticalLineImport: null, fillImport: firstColumnFill, fontImport: firstColumnFont);

		// A 3.0-wide line, otherwise like the border line, drawn on the left edge of
		// firstColumnStartStyle and on the right edge of headerColumnEndStyle.
		SchemeColorImport accent1Color = new SchemeColorImport(SchemeColorValues.Light1);
		LineImport accent1Line = new LineImport(
			true,
			new SolidFillImport(accent1Color),
			3.0f,
			CompoundType.Simple,
			DashType.Solid,
			CapType.Flat,
			JoinType.Round,
			ArrowSize.Size1,
			ArrowType.None,
			ArrowSize.Size1,
			ArrowType.None);

		CellStyleImport firstColumnStartStyle = new CellStyleImport(topLineImport: null, bottomLineImport: null, leftLineImport: accent1Line, rightLineImport: null, insideHorizontalLineImport: null, insideVerticalLineImport: null, fillImport: firstColumnFill, fontImport: firstColumnFont);

		CellStyleImport headerColumnEndStyle = new CellStyleImport(topLineImport: null, bottomLineImport: null, leftLineImport: null, rightLineImport: accent1Line, insideHorizontalLineImport: null, insideVerticalLineImport: null, fillImport: firstColumnFill, fontImport: firstColumnFont);

		// Slots are positional and left null where the fallback defines no style. The second slot
		// gets borderLine on all four outer edges plus the header fill and font, and
		// firstColumnEndBorder fills two adjacent slots.
		TableCellStylesImport tableCellStyles = new TableCellStylesImport(
			null,
			new CellStyleImport(borderLine, borderLine, borderLine, borderLine, null, null, headerRowFill, headerRowFont),
			headerRowLowerBorder,
			null,
			headerRowLowerBorder,
			null,
			firstColumnStartStyle,
			headerColumnEndStyle,
			firstColumnEndBorder,
			firstColumnEndBorder,
			null,
			null,
			null,
			null);
		return tableCellStyles;
	}
}
