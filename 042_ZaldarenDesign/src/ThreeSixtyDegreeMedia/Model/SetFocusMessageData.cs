/*
 * Carries a single MarkerFocus value under the JSON key focus.
 */
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class SetFocusMessageData : ThreeSixtyDegreeMediaEditorMessageData<SetFocusMessageData>
{
    [JsonProperty("focus")]
    internal MarkerFocus Focus { get; set; }
}
