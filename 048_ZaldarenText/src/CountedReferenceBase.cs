/*
 * Holds one reference-counted object and keeps its count in step. Setting a value increments the
 * new object and decrements the previous one, and Dispose releases the held value by resetting to
 * null.
 */
using System;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text
{
    public abstract class CountedReferenceBase<T> : IDisposable where T : class, IReferenceCounted
    {
        private T value;

        protected CountedReferenceBase() { }

        protected CountedReferenceBase(T value)
        {
            this.Reset(value);
        }

        /// <summary>
        /// The copy takes its own count on the other holder's value; a null holder gives an empty
        /// reference.
        /// </summary>
        protected CountedReferenceBase(CountedReferenceBase<T> other)
        {
            this.Reset(other == null ? default : other.value);
        }

        public virtual void Dispose()
        {
            this.Reset();
        }

        public void Reset()
        {
            this.Reset(default);
        }

        public void Reset(T newValue)
        {
            // Setting the same object again does nothing, so its count is unchanged. A null on
            // either side is skipped by the null-conditional calls.
            if ((object)this.value == (object)newValue)
                return;

            ((IReferenceCounted)newValue)?.AdjustReferenceCount(+1);
            ((IReferenceCounted)this.value)?.AdjustReferenceCount(-1);

            this.value = newValue;
        }

        public T Get()
        {
            return this.value;
        }
    }
}
