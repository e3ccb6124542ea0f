/*
 * Lists how a wizard condition matches a set: all, any, or none of it, as 0, 1 and 2.
 */
using System.Xml.Serialization;


using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(TriggerWizardIncludeInfo))]
    public enum TriggerWizardInclude
    {
        [XmlEnum("all")]
        includeAll = 0,
        [XmlEnum("any")]
        includeAnyOf = 1,
        [XmlEnum("none")]
        includeNoneOf = 2
    }

}
