using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing shadow presets.
	/// </summary>
	[LocalizableDescription(typeof(ShadowPresetInfo))]
	public enum ShadowPreset
	{
		/// <summary>
		/// Custom shadow preset.
		/// </summary>
		[XmlEnum("cstm")]
		Custom = 0,

		/// <summary>
		/// None(no shadow).
		/// </summary>
		[XmlEnum("none")]
		None = 1,

		/// <summary>
		/// None shadow type.
		/// </summary>
		[XmlEnum("noShdw")]
		[ShadowPreset(group: ShadowPresetGroup.None, transparency: 57, size: 100, blur: 5, angle: 90, distance: 5, sortOrder: 0, anchorPoint: ShadowAnchor.TopLeft)]
		NoShadow = 2,

		/// <summary>
		/// Offset Diagonal Bottom Right shadow type.
		/// </summary>
		[XmlEnum("offBr")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 45, distance: 4, sortOrder: 1, anchorPoint: ShadowAnchor.TopLeft)]
		OffsetDiagonalBottomRight = 3,

		/// <summary>
		/// Offset Bottom shadow type.
		/// </summary>
		[XmlEnum("offB")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 90, distance: 4, sortOrder: 2, anchorPoint: ShadowAnchor.Top)]
		OffsetBottom = 4,

		/// <summary>
		/// Offset Diagonal Bottom Left shadow type.
		/// </summary>
		[XmlEnum("offBl")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 135, distance: 4, sortOrder: 3, anchorPoint: ShadowAnchor.TopRight)]
		OffsetDiagonalBottomLeft = 5,

		/// <summary>
		/// Offset Right shadow type.
		/// </summary>
		[XmlEnum("offR")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 0, distance: 4, sortOrder: 4, anchorPoint: ShadowAnchor.Left)]
		OffsetRight = 6,

		/// <summary>
		/// Offset Center shadow type.
		/// </summary>
		[XmlEnum("offC")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 102, blur: 7, angle: 0, distance: 0, sortOrder: 5, anchorPoint: ShadowAnchor.Center)]
		OffsetCenter = 7,

		/// <summary>
		/// Offset Left shadow type.
		/// </summary>
		[XmlEnum("offL")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 180, distance: 4, sortOrder: 6, anchorPoint: ShadowAnchor.Right)]
		OffsetLeft = 8,

		/// <summary>
		/// Offset Diagonal Top Right shadow type.
		/// </summary>
		[XmlEnum("offTr")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 315, distance: 4, sortOrder: 7, anchorPoint: ShadowAnchor.BottomLeft)]
		OffsetDiagonalTopRight = 9,

		/// <summary>
		/// Offset Top shadow type.
		/// </summary>
		[XmlEnum("offT")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 270, distance: 4, sortOrder: 8, anchorPoint: ShadowAnchor.Bottom)]
		OffsetTop = 10,

		/// <summary>
		/// Offset Diagonal Top Left shadow type.
		/// </summary>
		[XmlEnum("offTl")]
		[ShadowPreset(group: ShadowPresetGroup.Outer, transparency: 70, size: 100, blur: 5, angle: 225, distance: 4, sortOrder: 9, anchorPoint: ShadowAnchor.BottomRight)]
		OffsetDiagonalTopLeft = 11,


		/// <summary>
		/// Inside Diagonal Top Left shadow type.
		/// </summary>
		[XmlEnum("inTl")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 225, distance: 5, sortOrder: 10)]
		InsideDiagonalTopLeft = 12,

		/// <summary>
		/// Inside Top shadow type.
		/// </summary>
		[XmlEnum("inT")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 270, distance: 5, sortOrder: 11)]
		InsideTop = 13,

		/// <summary>
		/// Inside Diagonal Top Right shadow type.
		/// </summary>
		[XmlEnum("inTr")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 315, distance: 5, sortOrder: 12)]
		InsideDiagonalTopRight = 14,

		/// <summary>
		/// Inside Left shadow type.
		/// </summary>
		[XmlEnum("inL")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 180, distance: 5, sortOrder: 13)]
		InsideLeft = 15,

		/// <summary>
		/// Inside Center shadow type.
		/// </summary>
		[XmlEnum("inC")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 0, size: 0, blur: 12, angle: 0, distance: 0, sortOrder: 14)]
		InsideCenter = 16,

		/// <summary>
		/// Inside Right shadow type.
		/// </summary>
		[XmlEnum("inR")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 0, distance: 5, sortOrder: 15)]
		InsideRight = 17,

		/// <summary>
		/// Inside Diagonal Bottom Left shadow type.
		/// </summary>
		[XmlEnum("inBl")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 135, distance: 5, sortOrder: 16)]
		InsideDiagonalBottomLeft = 18,

		/// <summary>
		/// Inside Bottom shadow type.
		/// </summary>
		[XmlEnum("inB")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 90, distance: 5, sortOrder: 17)]
		InsideBottom = 19,

		/// <summary>
		/// Inside Diagonal Bottom Right shadow type.
		/// </summary>
		[XmlEnum("inBr")]
		[ShadowPreset(group: ShadowPresetGroup.Inner, transparency: 50, size: 0, blur: 7, angle: 45, distance: 5, sortOrder: 18)]
		InsideDiagonalBottomRight = 20,

		/// <summary>
		/// Perspective Diagonal Upper Left shadow type.
		/// </summary>
		[XmlEnum("perUl")]
		[ShadowPreset(group: ShadowPresetGroup.Perspective, transparency: 80, size: 100, blur: 8, angle: 225, distance: 0, sortOrder: 19, anchorPoint: ShadowAnchor.BottomRight)]
		PerspectiveDiagonalUpperLeft = 21,

		/// <summary>
		/// Perspective Diagonal Upper Right shadow type.
		/// </summary>
		[XmlEnum("perUr")]
		[ShadowPreset(group: ShadowPresetGroup.Perspective, transparency: 80, size: 100, blur: 8, angle: 315, distance: 0, sortOrder: 20, anchorPoint: ShadowAnchor.BottomLeft)]
		PerspectiveDiagonalUpperRight = 22,

		/// <summary>
		/// Perspective Below shadow type.
		/// </summary>
		[XmlEnum("perB")]
		[ShadowPreset(group: ShadowPresetGroup.Perspective, transparency: 85, size: 90, blur: 16, angle: 90, distance: 33, sortOrder: 21, anchorPoint: ShadowAnchor.Bottom)]
		Below = 23,

		/// <summary>
		/// Perspective Diagonal Lower Left shadow type.
		/// </summary>
		[XmlEnum("perLl")]
		[ShadowPreset(group: ShadowPresetGroup.Perspective, transparency: 80, size: 100, blur: 8, angle: 135, distance: 1, sortOrder: 22, anchorPoint: ShadowAnchor.BottomRight)]
		PerspectiveDiagonalLowerLeft = 24,

		/// <summary>
		/// Perspective Diagonal Lower Right shadow type.
		/// </summary>
		[XmlEnum("perLr")]
		[ShadowPreset(group: ShadowPresetGroup.Perspective, transparency: 80, size: 100, blur: 8, angle: 45, distance: 1, sortOrder: 23, anchorPoint: ShadowAnchor.BottomLeft)]
		PerspectiveDiagonalLowerRight = 25

	}
}
