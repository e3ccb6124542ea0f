/*
 * Flags for the parts of a trigger that may be edited. Each named value up to 128 is a single bit,
 * so values combine with |; for example, variablename | events is 9.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    [System.Flags]
    public enum TriggerAllowEditOfData
    {
        [XmlEnum("none")]
        none = 0,
        [XmlEnum("varName")]
        variablename = 1,
        [XmlEnum("sub")]
        subslides = 2,
        [XmlEnum("key")]
        keypresskeys = 4,
        [XmlEnum("evts")]
        events = 8,
        [XmlEnum("act")]
        actions = 16,
        [XmlEnum("op")]
        operators = 32,
        [XmlEnum("varValue")]
        variablevalue = 64,
        [XmlEnum("varOp")]
        variableoperators = 128,
        /// <summary>
        /// all is 255, the OR of the eight bits 1 through 128, so (value &amp; all) == all holds
        /// only when every bit is set.
        /// </summary>
        [XmlEnum("all")]
        all = 255
    }
}
