/*
 * Lists whether a wizard condition is positive or negated; IsAre is 0 and IsAreNot is 1.
 */
using System.Xml.Serialization;


using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(TriggerWizardAreNotInfo))]
    public enum TriggerWizardAreNot
    {
        [XmlEnum("are")]
        IsAre = 0,
        [XmlEnum("not")]
        IsAreNot = 1
    }

}
