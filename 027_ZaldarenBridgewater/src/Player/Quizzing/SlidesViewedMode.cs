/*
 * Says which slides count as viewed: all in the project, those in the menu, or the numbered ones
 * in the project; AllSlidesInProject, written as "project", is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum SlidesViewedMode
    {
        [XmlEnum(Name = "project")]
        AllSlidesInProject,
        [XmlEnum(Name = "menu")]
        SlidesInMenu,
        [XmlEnum(Name = "project-numbered")]
        NumberedSlidesInProject
    }
}
