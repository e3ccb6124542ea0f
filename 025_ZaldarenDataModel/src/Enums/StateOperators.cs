using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Operators defined for state change triggers
    /// </summary>
    [LocalizableDescription(typeof(OperatorsInfo))]
    public enum StateOperators
    {
        /// <summary>
        /// Simple assignment (=).
        /// </summary>
        [XmlEnum("ass")]
        Assignment = 0,

        /// <summary>
        /// NOT assignment (!=).
        /// </summary>
        [XmlEnum("not")]
        NOTAssignment = 1
    }
}
