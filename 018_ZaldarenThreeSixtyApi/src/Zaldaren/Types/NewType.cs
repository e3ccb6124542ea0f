using System;
using System.Collections.Generic;

namespace Zaldaren.Types
{
    /// <summary>
    /// A value wrapped in its own type, so that one kind of string (or other value) cannot be
    /// passed where another is expected. Two instances are equal when their values are.
    /// </summary>
    public abstract class NewType<TSelf, T> : IEquatable<TSelf>
        where TSelf : NewType<TSelf, T>
    {
        protected NewType(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public bool Equals(TSelf other) =>
            other is not null && EqualityComparer<T>.Default.Equals(Value, other.Value);

        public override bool Equals(object obj) => obj is TSelf other && Equals(other);

        public override int GetHashCode() => Value is null ? 0 : EqualityComparer<T>.Default.GetHashCode(Value);

        public override string ToString() => Value?.ToString();
    }
}
