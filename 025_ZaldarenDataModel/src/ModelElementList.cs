/*
 * Read-only view over an element's children. Subclasses supply indexed access, the count and
 * enumeration, and First<T> and OfType<T> filter by type through that enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.DataModel
{
    public abstract class ModelElementList : IEnumerable<ModelElement>
    {
        /// <summary>
        /// Shared list for childless elements: Count is 0, enumeration yields nothing, and any
        /// index throws ArgumentOutOfRangeException.
        /// </summary>
        internal static readonly ModelElementList Empty = new EmptyElementList();

        protected ModelElementList()
        {
        }

        public virtual ModelElement this[int i] => GetItem(i);

        public abstract ModelElement GetItem(int index);

        public abstract int Count { get; }

        /// <summary>
        /// Returns the first item that is a T, or null when there is none.
        /// </summary>
        public T First<T>() where T: ModelElement
        {
            foreach (var item in this)
            {
                if (item is T)
                {
                    return (T)item;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs lazily, testing items only as the result is enumerated.
        /// </summary>
        public IEnumerable<T> OfType<T>() where T: ModelElement
        {
            foreach (var item in this)
            {
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }

        public abstract IEnumerator<ModelElement> GetEnumerator();

       
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private sealed class EmptyElementList : ModelElementList
        {
            public override ModelElement GetItem(int index)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            public override int Count => 0;

            public override IEnumerator<ModelElement> GetEnumerator()
            {
                yield break;
            }
        }
    }
}
