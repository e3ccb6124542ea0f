using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// A serializable copy of a filter value reference; two references are equal when their name
    /// and value are.
    /// </summary>
    [Serializable]
    public sealed class FilterValueReference : SerializableBase, IFilterValueReference
    {
        public string Name { get; private set; }

        public string Value { get; private set; }

        internal FilterValueReference(IFilterValueReference filterValueReference)
        {
            Name = filterValueReference.Name;
            Value = filterValueReference.Value;
        }

        private FilterValueReference(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }

        public bool Equals(IFilterValueReference other)
        {
            return other != null && string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is IFilterValueReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ((Name?.GetHashCode() ?? 0) * 397) ^ (Value?.GetHashCode() ?? 0);
        }
    }
}
