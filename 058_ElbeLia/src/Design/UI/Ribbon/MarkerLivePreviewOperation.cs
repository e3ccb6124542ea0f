/*
 * Gives marker shapes a ribbon live preview by passing the shapes and one kind of style change to
 * a generic base class for control shapes. Every constructor except the first also hands over
 * LookupAppearance, so fill, gradient, line, line-weight and quick-style changes apply to the
 * appearance returned for each marker.
 */
using System.Collections.Generic;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;

namespace ElbeLia.Design.UI.Ribbon;

public sealed class MarkerLivePreviewOperation : ControlShapeLivePreviewOperation<IMarkerShape>
{
	/// <summary>
	/// The only constructor that passes no appearance lookup and no style value.
	/// </summary>
	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) :
		base (e, shapes)
	{
	}

	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, Zaldaren.Design.ThemeColor fillColor) :
		base (e, shapes, LookupAppearance, fillType, fillColor)
	{
	}

	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, Zaldaren.Design.ThemeColor color1, Zaldaren.Design.ThemeColor color2, Zaldaren.Design.ThemeColor color3) :
		base (e, shapes, LookupAppearance, fillType, type, angle, color1, color2, color3)
	{
	}

	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, Zaldaren.Design.ThemeColor lineColor) :
		base (e, shapes, LookupAppearance, lineType, lineColor)
	{
	}

	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight) :
		base (e, shapes, LookupAppearance, lineWeight)
	{
	}

	public MarkerLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle) :
		base (e, shapes, LookupAppearance, quickStyle)
	{
	}

	/// <summary>
	/// Picks each marker's ContentAppearance as the target of the preview, not any other appearance
	/// the marker may have.
	/// </summary>
	private static IAppearance LookupAppearance(IMarkerShape marker)
	{
		return marker.ContentAppearance;
	}
}
