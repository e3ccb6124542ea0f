/*
 * Data contract in the empty namespace holding the publish transparency flag.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[DataContract(Namespace = "")]
public sealed class PublishPropertiesManifest
{
    [DataMember]
    public bool Transparent { get; set; }
}
