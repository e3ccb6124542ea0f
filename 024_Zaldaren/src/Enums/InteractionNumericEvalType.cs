using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Test all conditions types / one condition type
    /// </summary>
    [LocalizableDescription("ElbeLia.Shapes.Interactions.InteractionNumericEvalTypeInfo, ElbeLia.Story")]
    public enum InteractionNumericEvalType
    {
        /// <summary>
        /// Any condition may result in an interaction output
        /// </summary>
        [XmlEnum("any")]
        Any,

        /// <summary>
        /// All conditions must be met to return the interaction output
        /// </summary>
        [XmlEnum("all")]
        All
    }
}
