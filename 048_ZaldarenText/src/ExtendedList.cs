/*
 * Read-only list that presents a wrapped list as if its last element repeated forever. Count
 * reports int.MaxValue for a non-empty inner list, the indexer maps indexes past the end onto the
 * last element, and enumeration never ends after the inner items. Equality follows that infinite
 * reading, so lists that differ only in how many copies of the last element they hold compare
 * equal. All mutating members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
    [Serializable]
    internal class ExtendedList<T> : IList<T>, IEquatable<ExtendedList<T>>
    {
        private readonly IList<T> inner;

        public ExtendedList(IList<T> inner)
        {
            if (inner == null) throw new ArgumentNullException(nameof(inner));

            this.inner = inner;
        }

        /// <summary>
        /// Exposes the wrapped list itself, not the extended view.
        /// </summary>
        public IList<T> Inner
        {
            get { return inner; }
        }

        public bool Contains(T item)
        {
            return Inner.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Inner.CopyTo(array, arrayIndex);
        }

        public int IndexOf(T item)
        {
            return Inner.IndexOf(item);
        }

        public int Count
        {
            get
            {
                // A non-empty inner list reports int.MaxValue; an empty one reports 0.
                if (0 < Inner.Count)
                    return int.MaxValue;

                return 0;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public T this[int index]
        {
            get
            {
                // Math.Min maps any index past the end onto the last element; for example, index 7
                // on a three-item list reads item 2.
                return Inner[Math.Min(index, Inner.Count - 1)];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var value in Inner)
            {
                yield return value;
            }

            // For a non-empty list this loop has no exit, so callers must bound enumeration, for
            // example with Take; anything that reads to the end never returns. An empty inner list
            // yields nothing.
            if (0 < Inner.Count)
            {
                while (true)
                {
                    yield return Inner[Inner.Count - 1];
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public bool Equals(ExtendedList<T> other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // When the counts are equal, shorter and longer both refer to this list's Inner.
            var shorter = Inner.Count < other.Inner.Count ? Inner : other.Inner;
            var longer = Inner.Count < other.Inner.Count ? other.Inner : Inner;

            if (shorter.Count == 0 && longer.Count == 0)
            {
                return true;
            }

            if (shorter.Count == 0)
            {
                return false;
            }

            // Equal when the shorter list is a prefix of the longer one and every extra element of
            // the longer one equals the shorter one's last element. Example: [1, 2] equals [1, 2,
            // 2, 2] but not [1, 2, 3].
            return
                Enumerable.SequenceEqual(shorter, longer.Take(shorter.Count)) &&
                Enumerable.All(longer.Skip(shorter.Count), x => Equals(x, shorter[shorter.Count - 1]));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a subclass never compares equal.
            if (obj.GetType() != typeof(ExtendedList<T>))
            {
                return false;
            }

            return Equals((ExtendedList<T>)obj);
        }

        public override int GetHashCode()
        {
            if (Inner == null)
                return 0;

            if (Inner.Count == 0)
                return 0;

            // Equal instances always share the same last element, so the hash follows it.
            return EqualityComparer<T>.Default.GetHashCode(Inner[Inner.Count - 1]);
        }

        public static bool operator ==(ExtendedList<T> left, ExtendedList<T> right)
        {
            // The static object.Equals returns true for two nulls and false for one null, and
            // otherwise calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(ExtendedList<T> left, ExtendedList<T> right)
        {
            return !Equals(left, right);
        }
    }
}
