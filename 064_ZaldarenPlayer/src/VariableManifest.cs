/*
 * Maps slide ids to their variable lists, serialized as SlideVariablesManifest entries keyed by
 * SlideId with Values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[CollectionDataContract(Name = "SlideVariablesManifest", ItemName = "SlideVariables", KeyName = "SlideId",
    ValueName = "Values", Namespace = "")]
public class VariableManifest : Dictionary<string, VariableManifestItems>
{
}
