/*
 * Course version status, serialized to JSON as StringValue text; Unknown is the zero default and
 * has no mapping.
 */
using System;
using Zaldaren.Design.ReachThreeSixty.Serialization;

namespace Zaldaren.Design.ReachThreeSixty
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(StringValueJsonConverter))]
    public enum CourseVersionStatus
    {
        Unknown,
        [StringValue("upload_complete", true)]
        UploadComplete
    }
}
