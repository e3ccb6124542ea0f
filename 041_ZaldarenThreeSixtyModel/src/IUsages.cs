using System;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Records the uses of items and tells when one was last used.
    /// </summary>
    public interface IUsages<in T>
    {
        void Use(T value);

        DateTimeOffset GetLastUsed(T value);
    }
}
