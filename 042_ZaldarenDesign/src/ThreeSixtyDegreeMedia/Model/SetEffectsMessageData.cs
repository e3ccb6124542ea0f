/*
 * Carries effect settings: pulsing for markers and hotspots, plus hotspot colour and reveal. Each
 * flag is nullable, so it can be left unset.
 */
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class SetEffectsMessageData : ThreeSixtyDegreeMediaEditorMessageData<SetEffectsMessageData>
{
    [JsonProperty("pulseMarkers")]
    internal bool? PulseMarkers { get; set; }

    [JsonProperty("pulseHotspots")]
    internal bool? PulseHotspots { get; set; }

    [JsonProperty("color")]
    internal string HotspotColor { get; set; }

    [JsonProperty("reveal")]
    internal bool? HotspotReveal { get; set; }
}
