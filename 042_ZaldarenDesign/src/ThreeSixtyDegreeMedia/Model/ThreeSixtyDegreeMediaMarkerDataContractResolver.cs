/*
 * JSON contract resolver that camel-cases member names and, when FilterIgnoredProperties is on,
 * skips properties marked with the ignore attribute declared below.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

internal sealed class ThreeSixtyDegreeMediaMarkerDataContractResolver :
    DefaultContractResolver
{
    internal bool FilterIgnoredProperties { get; set; }

    internal ThreeSixtyDegreeMediaMarkerDataContractResolver()
    {
        NamingStrategy = new CamelCaseNamingStrategy();
    }

    protected override JsonProperty CreateProperty(MemberInfo member,
        MemberSerialization memberSerialization)
    {
        JsonProperty property = base.CreateProperty(member, memberSerialization);

        // A predicate is added only when no ShouldSerialize is set. It reads the flag at
        // serialization time, so toggling it also affects contracts already cached, and the
        // attribute lookup ignores inherited attributes.
        property.ShouldSerialize ??= _ =>
            !FilterIgnoredProperties || !property.AttributeProvider
                .GetAttributes(
                    typeof(ThreeSixtyDegreeMediaMarkerIgnorePropAttribute), false).Any();

        return property;
    }
}

[AttributeUsage(AttributeTargets.Property)]
internal sealed class ThreeSixtyDegreeMediaMarkerIgnorePropAttribute : Attribute
{
}
