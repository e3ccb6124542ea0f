/*
 * Ordered list of path segments; the constructor copies the input into its own list, so later
 * changes to the source sequence do not alter the path.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PersistencePath: IPersistencePath
    {
        private readonly List<string> path;

        public PersistencePath(IEnumerable<string> path)
        {
            this.path = path.ToList();
        }
        
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerator<string> GetEnumerator() => path.GetEnumerator();
    }
}
