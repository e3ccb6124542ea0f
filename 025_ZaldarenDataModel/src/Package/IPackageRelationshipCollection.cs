using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The relationships of a package or a part.
    /// </summary>
    public interface IPackageRelationshipCollection : IEnumerable<IPackageRelationship>
    {
    }
}
