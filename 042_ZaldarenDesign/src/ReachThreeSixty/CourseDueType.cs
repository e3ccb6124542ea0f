/*
 * Course due-date kind, serialized to JSON through a StringValue converter.
 */
using System;
using Zaldaren.Design.ReachThreeSixty.Serialization;

namespace Zaldaren.Design.ReachThreeSixty
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(StringValueJsonConverter))]
    public enum CourseDueType
    {
        /// <summary>
        /// Has no StringValue mapping and is the zero default.
        /// </summary>
        Unknown,
        [StringValue("NONE", true)]
        None,
        [StringValue("SPECIFIC", true)]
        Specific,
        [StringValue("RELATIVE", true)]
        Relative
    }
}
