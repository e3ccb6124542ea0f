using System;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// A descriptor for a simple type value
    /// </summary>
    public struct Descriptor
    {
        /// <summary>
        /// The property id
        /// </summary>
        internal int PropId { get; }

        /// <summary>
        /// Gets the string to display in the undo
        /// </summary>
        public string UndoName
        {
            get;
        }

        internal Descriptor(int propId, string undoName)
        {
            PropId = propId;
            UndoName = undoName;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        public override int GetHashCode()
        {
            return PropId.GetHashCode();
        }

        /// <summary>
        /// Gets a value indicating if we are equals
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Descriptor)
            {
                return ((Descriptor)obj).PropId == PropId;
            }

            // A non-Descriptor falls back to the value-type comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// Compares two descriptors by property id
        /// </summary>
        public static bool operator ==(Descriptor left, Descriptor right)
        {
            // Equal ids mean equal descriptors, whatever the undo names are.
            return left.PropId == right.PropId;
        }

        /// <summary>
        /// Compares two descriptors by property id
        /// </summary>
        public static bool operator !=(Descriptor left, Descriptor right)
        {
            return !(left == right);
        }
    }
}
