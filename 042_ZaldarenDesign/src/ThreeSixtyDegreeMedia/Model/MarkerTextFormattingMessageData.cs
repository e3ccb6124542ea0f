/*
 * Carries a text formatting command for one marker text element: the element id, a command name
 * and value, and the font theme type, under the JSON keys id, cmd, val and fontThemeType.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class MarkerTextFormattingMessageData : ThreeSixtyDegreeMediaEditorMessageData<MarkerTextFormattingMessageData>
{
    [JsonProperty("id")]
    internal string Id { get; set; }

    [JsonProperty("cmd")]
    internal string Command { get; set; }

    [JsonProperty("val")]
    internal string Value { get; set; }

    [JsonProperty("fontThemeType")]
    internal FontThemeType FontThemeType { get; set; }
}
