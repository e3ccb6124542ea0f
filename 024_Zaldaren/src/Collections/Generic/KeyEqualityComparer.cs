using System;
using System.Collections.Generic;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// Compares items by a key taken from each (equal keys, equal items), or by a given equality
    /// function. With an equality function no hash code tells items apart, so every item gets the
    /// same one and the function decides.
    /// </summary>
    public sealed class KeyEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> equals;
        private readonly Func<T, int> getHashCode;

        public KeyEqualityComparer(Func<T, object> keySelector)
        {
            equals = (x, y) => Equals(keySelector(x), keySelector(y));
            getHashCode = item => keySelector(item)?.GetHashCode() ?? 0;
        }

        public KeyEqualityComparer(Func<T, T, bool> equals)
        {
            this.equals = equals;
            getHashCode = _ => 0;
        }

        public bool Equals(T x, T y) => equals(x, y);

        public int GetHashCode(T obj) => getHashCode(obj);
    }
}
