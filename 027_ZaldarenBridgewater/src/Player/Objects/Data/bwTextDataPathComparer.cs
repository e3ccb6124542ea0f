using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Text data are the same when their vector text has the same path; text without vector text
    /// is the same only as itself.
    /// </summary>
    public sealed class bwTextDataPathComparer : IEqualityComparer<bwTextData>
    {
        public bool Equals(bwTextData x, bwTextData y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            return x?.VectorText?.Path != null && x.VectorText.Path == y?.VectorText?.Path;
        }

        public int GetHashCode(bwTextData obj)
        {
            return obj.VectorText?.Path?.GetHashCode() ?? obj.GetHashCode();
        }
    }
}
