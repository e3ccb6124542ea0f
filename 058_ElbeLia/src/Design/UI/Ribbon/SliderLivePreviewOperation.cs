/*
 * Gives slider shapes a ribbon live preview by passing the shapes and one kind of style change to
 * a generic base class for control shapes. Every constructor except the first also hands over
 * AppearanceLookup, so solid and gradient fills, dash type, line type and colour, line weight,
 * quick styles and a file-based fill apply to that appearance. Sliders support two more kinds of
 * change than markers: dash type and a fill taken from a file name.
 */
using System.Collections.Generic;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;

namespace ElbeLia.Design.UI.Ribbon;

public sealed class SliderLivePreviewOperation : ControlShapeLivePreviewOperation<ISliderShape>
{
	#region Constructors

	/// <summary>
	/// The only constructor that passes no appearance lookup and no style value.
	/// </summary>
	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) :
		base (e, shapes)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, Zaldaren.Design.ThemeColor fillColor) :
		base (e, shapes, AppearanceLookup, fillType, fillColor)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, Zaldaren.Design.ThemeColor color1, Zaldaren.Design.ThemeColor color2, Zaldaren.Design.ThemeColor color3) :
		base (e, shapes, AppearanceLookup, fillType, type, angle, color1, color2, color3)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, DashType dashType) :
		base (e, shapes, AppearanceLookup, dashType)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, Zaldaren.Design.ThemeColor lineColor) :
		base (e, shapes, AppearanceLookup, lineType, lineColor)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight) :
		base (e, shapes, AppearanceLookup, lineWeight)
	{
	}

	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle) :
		base (e, shapes, AppearanceLookup, quickStyle)
	{
	}

	/// <summary>
	/// The file name goes to the base together with the fill type, and the base decides how to
	/// apply it.
	/// </summary>
	public SliderLivePreviewOperation (LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, string fileName) :
		base (e, shapes, AppearanceLookup, fillType, fileName)
	{
	}

	#endregion

	/// <summary>
	/// Directs every preview change to the slider's TrackAppearance, so previews restyle the track
	/// rather than any other part of the slider.
	/// </summary>
	private static IAppearance AppearanceLookup(ISliderShape slider)
	{
		return slider.TrackAppearance;
	}
}
