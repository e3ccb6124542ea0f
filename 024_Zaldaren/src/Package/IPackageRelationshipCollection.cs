using System.Collections.Generic;

namespace Zaldaren.Package;

public interface IPackageRelationshipCollection : IEnumerable<IPackageRelationship>
{
}
