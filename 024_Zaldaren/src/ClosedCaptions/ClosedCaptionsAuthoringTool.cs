/*
 * Tool recorded as a caption file's author, stored in XML as "unk" or "editor".
 */
using System.Xml.Serialization;

namespace Zaldaren.ClosedCaptions
{
    public enum ClosedCaptionsAuthoringTool
    {
        [XmlEnum("unk")]
        Unknown,
        [XmlEnum("editor")]
        ClosedCaptionsEditor
    }
}
