/*
 * Two evaluation modes, Any (0, the default) and All (1), stored as "any" and "all".
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.Shapes.Interactions.InteractionNumericEvalTypeInfo, ElbeLia.Story")]
    public enum InteractionNumericEvalType
    {
        [XmlEnum("any")]
        Any = 0,
        [XmlEnum("all")]
        All = 1
    }
}
