/*
 * Packs the 360° image navigation type into an editor message whose serialized NavigationType is
 * the enum value's XML name from GetXmlEnum.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Enums;
using Zaldaren.Package;
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

internal sealed class EditorSettings : ThreeSixtyDegreeMediaEditorMessageData<EditorSettings>
{
    [JsonProperty]
    internal string NavigationType { get; }

    internal EditorSettings(ThreeSixtyDegreeImageNavigationType navigationType)
    {
        NavigationType = navigationType.GetXmlEnum().Name;
    }
}
