using System;
using System.Globalization;

namespace Zaldaren.Text
{
    /// <summary>
    /// A character index and style inheritance for an insertion point.
    /// </summary>
    public struct InsertionPoint : IEquatable<InsertionPoint>
    {
        /// <summary>Initializes a new instance of the <see cref="InsertionPoint"/> structure.</summary>
        /// <param name="editIndex">The edit index.</param>
        /// <param name="styleInhertance">The style inherited by the inserted content.</param>
        public InsertionPoint(int editIndex, InsertionStyleInheritance styleInhertance) : this()
        {
            // The index is not checked against any text length; callers must keep it in range.
            EditIndex = editIndex;
            StyleInhertance = styleInhertance;
        }

        /// <summary>Initializes a new instance of the <see cref="InsertionPoint"/> structure.</summary>
        /// <param name="caret">The caret position to insert at.</param>
        public InsertionPoint(Caret caret) : this(caret.EditIndex, caret.IsLeading ? InsertionStyleInheritance.FromPrevious : InsertionStyleInheritance.FromFollowing)
        {
        }

        /// <summary>
        /// Gets or sets the edit index.
        /// </summary>
        /// <value>The index of the character to insert at.</value>
        public int EditIndex { get; set; }

        /// <summary>
        /// Gets or sets the style inhertance.
        /// </summary>
        /// <value>The style inhertance.</value>
        public InsertionStyleInheritance StyleInhertance { get; set; }

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///     true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(InsertionPoint other) => EditIndex == other.EditIndex && StyleInhertance == other.StyleInhertance;

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            // A boxed InsertionPoint is unboxed and compared by value; any other type returns
            // false.
            return obj is InsertionPoint point && Equals(point);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is (EditIndex * 397) ^ inheritance;
            // overflow wraps silently because projects are unchecked by default.
            return EditIndex * 397 ^ (int) StyleInhertance;
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(InsertionPoint left, InsertionPoint right) => left.Equals(right);

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(InsertionPoint left, InsertionPoint right) => !left.Equals(right);

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "@{0}; {1}", EditIndex, this.StyleInhertance);
    }
}
