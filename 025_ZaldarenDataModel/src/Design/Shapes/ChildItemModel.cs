/*
 * GUID-valued leaf that is ordered and compared by its wrapped value; the object overloads and the
 * == and != operators all route into the typed Equals and CompareTo.
 */
using System;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("g")]
    public sealed class ChildItemModel : ModelLeafValueElement<GuidValue>, IComparable, IComparable<ChildItemModel>, IEquatable<ChildItemModel>
    {
        /// <summary>
        /// A null argument sorts this item after it. Any other argument that is not an item goes to
        /// the wrapped value's own CompareTo, so a bare value can be compared directly.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is null)
                return 1;

            return obj is ChildItemModel other ? CompareTo(other) : Value.Value.CompareTo(obj);
        }

        /// <summary>
        /// other must not be null, because its wrapped value is read without a check.
        /// </summary>
        public int CompareTo(ChildItemModel other) => Value.Value.CompareTo(other.Value.Value);

        public bool Equals(ChildItemModel other)
        {
            if (other is null)
                return false;

            return other.Value.Equals(Value.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is ChildItemModel other && Equals(other);
        }

        public override int GetHashCode() => Value.GetHashCode();

        /// <summary>
        /// Two null operands are equal, and a null left operand with a non-null right one is not;
        /// otherwise Equals runs, and it returns false for a null right operand.
        /// </summary>
        public static bool operator ==(ChildItemModel left, ChildItemModel right)
        {
            if (left is null)
                return right is null;

            return left.Equals(right);
        }

        public static bool operator !=(ChildItemModel left, ChildItemModel right) => !(left == right);

        protected override ModelElement CloneModel(bool deep) => CloneModel<ChildItemModel>(deep);
    }
}
