/*
 * Shadow effect settings. A settable preset, blur, size, angle, distance, color and visibility sit
 * beside read-only preset group and mode, anchor, inner and perspective flags, with Reset.
 */
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IShadow : IXElementCreator, IHistoryData, System.Runtime.Serialization.ISerializable, IAssignData {
	ShadowPresetGroup PresetGroup { get; }
	ShadowPreset PresetMode { get; }
	ShadowPreset Preset { get; set; }
	float Blur { get; set; }
	float Size { get; set; }
	float Angle { get; set; }
	float Distance { get; set; }
	ShadowAnchor Anchor { get; }
	ThemeColor Color { get; set; }
	bool Visible { get; set; }
	bool Inner { get; }
	bool Perspective { get; }

	void Reset();
}
