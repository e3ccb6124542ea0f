/*
 * List of variable items, serialized as a collection named Variables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[CollectionDataContract(Name = "Variables")]
public class VariableManifestItems : List<VariableManifestItem>
{
}
