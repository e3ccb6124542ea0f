using System;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    /// <summary>
    /// base class for condition statements
    /// </summary>
    public class bwConditionStatement : bwInfiniteLifetimeMarshalByRefObject, IComparable
    {
        public bwConditionStatement()
            : base()
        {
        }

        /// <summary>
        /// Orders statements by hash code only; this exists so that groups can sort their
        /// statements. Any instance ranks above null.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            return GetHashCode().CompareTo(obj.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Goes to the virtual Equals, so subclasses that override it, such as bwCompare, get value
        /// equality through ==.
        /// </summary>
        public static bool operator ==(bwConditionStatement left, bwConditionStatement right)
        {
            //Check for null on left side.
            if (Object.ReferenceEquals(left, null))
            {
                if (Object.ReferenceEquals(right, null))
                {
                    //null == null = true.
                    return true;
                }

                //Only the left side is null.
                return false;
            }
            //Equals handles the case of null on right side.
            return left.Equals(right);
        }

        public static bool operator !=(bwConditionStatement left, bwConditionStatement right)
        {
            return !(left == right);
        }
    }
}
