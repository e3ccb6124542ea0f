using System;
using System.Globalization;

namespace Zaldaren.Text
{
    /// <summary>
    /// A caret is the navigational position before or after a character. If the caret is trailing the character,
    /// that means that the caret is after the character, in other words, to the right of leading text direction. Otherwise,
    /// the caret is leading the character, i.e., before the character, i.e., to the left of a leading text direction.
    /// </summary>
    public struct Caret : IEquatable<Caret>, IComparable<Caret>
    {
        /// <summary>
        /// The caret does not exist. This can't be used to operate with a <see cref="Caret"/>.
        /// </summary>
        public static readonly Caret None = new Caret
        {
            CharacterIndex = int.MinValue,
            Trailing = int.MinValue
        };

        /// <summary>
        /// The 0-based index of the character or block in the document within a <see cref="Range"/> of text.
        /// </summary>
        public int CharacterIndex { get; set; }

        /// <summary>
        /// Gets 1 if the caret is trailing its character (i.e., positioned after the character), otherwise it is 0.
        /// </summary>
        public int Trailing { get; set; }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="characterIndex"></param>
        /// <param name="trailing"></param>
        public Caret(int characterIndex, int trailing) : this()
        {
            // No range check is made, so negative indices or trailing values other than 0 and 1
            // are accepted as given.
            CharacterIndex = characterIndex;
            Trailing = trailing;
        }

        /// <summary>
        /// If the caret is leading its character, that's where the caret is. If the caret is trailing its character,
        /// then that's the begin index for the next character, where the caret will be visible when it is moved.
        /// 
        /// For instance, given the text:
        ///  C a t
        ///  ^ ^ ^ <-- character index
        /// 0| | | <-- leading
        ///   1 2 3 <-- trailing edit index
        /// 
        /// In this example, the that the <see cref="EditIndex"/> for the caret is 2 (usually called the "insertion point")
        /// when a character is inserted within the visual text at position between the characters 'a' and 't'. It's where the
        /// caret is trailing ('a') and leading ('t').
        /// </summary>
        public int EditIndex
        {
            // A trailing caret sits at the next character's start. For example, character 1
            // trailing gives edit index 2, the same as character 2 leading, even though the two
            // carets are not equal.
            get { return CharacterIndex + Trailing; }
        }

        /// <summary>
        /// Gets whether the index is valid.
        /// </summary>
        public bool IsValid
        {
            // Only Caret.None (int.MinValue) is invalid, so a negative index above that still
            // counts as valid.
            get { return CharacterIndex > int.MinValue; }
        }

        /// <summary>
        /// Gets whether the caret is trailing its character, i.e., positioned after that character
        /// </summary>
        public bool IsTrailing
        {
            // Any positive Trailing counts as trailing, not just 1.
            get { return Trailing > 0; }
        }

        /// <summary>
        /// Gets whether the caret is leading its character, i.e., positioned in front of the character
        /// </summary>
        public bool IsLeading
        {
            get { return !IsTrailing; }
        }

        /// <summary>
        /// Gets the <see cref="CaretType"/> for this <see cref="Caret"/>.
        /// </summary>
        public CaretType Type
        {
            get { return IsTrailing ? CaretType.Trailing : CaretType.Leading; }
        }

        /// <summary>
        /// Determines whether two <see cref="Caret"/> objects are equal.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Caret other)
        {
            // Compares the raw fields, so 1+1 and 2+0 are different carets even though their
            // EditIndex is the same.
            return other.CharacterIndex == CharacterIndex && other.Trailing == Trailing;
        }

        /// <summary>
        /// Determines whether two <see cref="Caret"/> objects are equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // An exact type check is enough because structs cannot be subclassed, and it also
            // rejects a boxed value of any other type.
            if (obj.GetType() != typeof(Caret)) return false;
            return Equals((Caret)obj);
        }

        /// <summary>
        /// Gets a hash code for this <see cref="Caret"/>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Overflow wraps, which is harmless for a hash. Caret.None still hashes without error.
            return (CharacterIndex * 397) ^ Trailing;
        }

        /// <summary>
        /// Determines whether two <see cref="Caret"/> objects are equal.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(Caret left, Caret right)
        {
            // Calls object.Equals, which boxes both values and then uses the override above.
            return Equals(left, right);
        }

        /// <summary>
        /// Determines whether two <see cref="Caret"/> objects are not equal.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(Caret left, Caret right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Compares this <see cref="Caret"/> to the <paramref name="other"/>. This
        /// method compares trailing caret positions of the character after leading caret
        /// positions.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Caret other)
        {
            if (CharacterIndex == other.CharacterIndex)
            {
                // Orders leading before trailing at the same index. For example, 3+0 comes before
                // 3+1, and 3+1 comes before 4+0.
                return Trailing - other.Trailing;
            }

            // Subtraction can overflow when Caret.None is compared with a large positive index,
            // which then gives the wrong sign.
            return CharacterIndex - other.CharacterIndex;
        }

        /// <summary>
        /// Compares two <see cref="Caret"/> instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator <(Caret left, Caret right)
        {
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Compares two <see cref="Caret"/> instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator <=(Caret left, Caret right)
        {
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Compares two <see cref="Caret"/> instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator >(Caret left, Caret right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Compares two <see cref="Caret"/> instances.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator >=(Caret left, Caret right)
        {
            return left.CompareTo(right) >= 0;
        }

        /// <summary>
        /// Adds an offset to caret. The trailing direction of the new caret position is maintained from the
        /// original caret position.
        /// </summary>
        /// <param name="caret"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Caret operator +(Caret caret, int offset)
        {
            // Only the character index moves. A trailing caret stays trailing, so EditIndex
            // changes by exactly the offset.
            return new Caret(caret.CharacterIndex + offset, caret.Trailing);
        }

        /// <summary>
        /// Subtracts an offset from caret. The trailing direction of the new caret position is maintained from the
        /// original caret position.
        /// </summary>
        /// <param name="caret"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Caret operator -(Caret caret, int offset)
        {
            return new Caret(caret.CharacterIndex - offset, caret.Trailing);
        }

        /// <summary>
        /// Gets a string that represents this <see cref="Caret"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}+{1}", CharacterIndex, Trailing);
        }
    }
}
