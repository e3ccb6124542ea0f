/*
 * Seals CountedReferenceBase for reference-counted classes, passing each of its three constructors
 * straight to the base.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class CountedReference<T> : CountedReferenceBase<T> where T: class, Zaldaren.Text.IReferenceCounted
    {
        public CountedReference() { }

        public CountedReference(T value) : base(value) { }

        public CountedReference(CountedReferenceBase<T> other) : base(other) { }
    }
}
