using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

/// <summary>
/// Represents a resolution perspective in dots-per-inch.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public sealed class Dpi : IEquatable<Dpi>, IComparable<Dpi>, IComparable
{
    /// <summary>
    /// Represents an invalid dpi value.
    /// </summary>
    public static readonly Dpi MinValue = new Dpi(int.MinValue);

    /// <summary>
    /// Represents a dpi value of 96, commonplace with Windows XP.
    /// </summary>
    public static readonly Dpi NinetySix = new Dpi(96);

    /// <summary>
    /// Represents a dpi value of 120 (125%), popularised by vista and windows7 computers.
    /// </summary>
    public static readonly Dpi OneHundredTwenty = new Dpi(120);

    /// <summary>
    /// Represents a dpi value of 144 (150%), popularised by vista and windows7 computers.
    /// </summary>
    public static readonly Dpi OneHundredFortyFour = new Dpi(144);

    /// <summary>
    /// Represents a dpi value of 192 (200%), popularised by vista and windows7 computers.
    /// </summary>
    public static readonly Dpi OneHundredNinetyTwo = new Dpi(192);

    /// <summary>
    /// Represents an invalid dpi value.
    /// </summary>
    public static readonly Dpi MaxValue = new Dpi(int.MaxValue);

    /// <summary>
    /// Every value steps down one known dpi; MinValue maps to itself so that decrementing past the
    /// bottom stays at MinValue instead of throwing.
    /// </summary>
    private static readonly Dictionary<Dpi, Dpi> DecrementDictionary = new Dictionary<Dpi, Dpi>
    {
        [MaxValue] = OneHundredNinetyTwo,
        [OneHundredNinetyTwo] = OneHundredFortyFour,
        [OneHundredFortyFour] = OneHundredTwenty,
        [OneHundredTwenty] = NinetySix,
        [NinetySix] = MinValue,
        [MinValue] = MinValue            
    };

    /// <summary>
    /// Mirror of the decrement table; MaxValue maps to itself so incrementing past 192 stays at
    /// MaxValue.
    /// </summary>
    private static readonly Dictionary<Dpi, Dpi> IncrementDictionary = new Dictionary<Dpi, Dpi>
    {
        [MinValue] = NinetySix,
        [NinetySix] = OneHundredTwenty,
        [OneHundredTwenty] = OneHundredFortyFour,
        [OneHundredFortyFour] = OneHundredNinetyTwo,
        [OneHundredNinetyTwo] = MaxValue,            
        [MaxValue] = MaxValue,
    };

    /// <summary>
    /// Lazily filled by All; not locked, so two first callers may each build the sequence, with the
    /// same result.
    /// </summary>
    private static IEnumerable<Dpi> all;

    private readonly int rawValue;

    /// <summary>
    /// All known dpi values.
    /// </summary>
    public static IEnumerable<Dpi> All
    {
        get
        {
            IEnumerable<Dpi> knownValues = all;
            if (knownValues == null)
            {
                // Reflection picks up every public static Dpi field, including MinValue and
                // MaxValue, so adding a public field here adds it to All. The query is deferred
                // and re-runs the reflection on each enumeration.
                knownValues = typeof(Dpi)
                    .GetFields()
                    .Where(fieldInfo => fieldInfo.FieldType == typeof(Dpi) && fieldInfo.IsPublic)
                    .Select(fieldInfo => fieldInfo.GetValue(null))
                    .Cast<Dpi>();

                all = knownValues;
            }
            return knownValues;
        }
    }

    /// <summary>
    /// Private, so only the static fields exist; every value that reaches the increment and
    /// decrement tables is one of their keys.
    /// </summary>
    private Dpi(int rawValue)
    {
        this.rawValue = rawValue;
    }

    /// <summary>
    /// Returns a value indicating whether two instances of DPI are equal.
    /// </summary>
    /// <param name="other">An instance of DPI to compare to the current instance.</param>
    /// <returns>True if other has the same value as the current instance, otherwise false.</returns>
    /// <seealso cref="System.IEquatable{T}"/>
    public override bool Equals(Object other)
    {
        return Equals(other as Dpi);
    }

    /// <summary>
    /// Returns the hashcode for this value. 
    /// </summary>
    /// <returns>A 32 bit signed integer hashcode.</returns>
    /// <seealso cref="object#GetHashCode"/>
    public override Int32 GetHashCode()
    {
        // Equal raw values give equal hash codes, which the dictionaries keyed by Dpi rely on.
        return 391 + rawValue.GetHashCode();
    }

    /// <summary>
    /// Returns a value indicating whether two instances of DPI are equal.
    /// </summary>
    /// <param name="other">An instance of DPI to compare to the current instance.</param>
    /// <returns>True if other has the same value as the current instance, otherwise false.</returns>
    public bool Equals(Dpi other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // A null other gives a null int?, which never equals rawValue, so the result is false.
        return rawValue == other?.rawValue;
    }

    /// <summary>
    /// Compares this instance with a specified object.
    /// </summary>
    /// <param name="obj">An object to compare with this instance.</param>
    /// <returns>A signed integer that indicates the relative order of this instance and obj.</returns>
    /// <seealso cref="System.IComparable"/>
    public int CompareTo(Object obj)
    {
        Dpi other = obj as Dpi;
        return CompareTo(other);
    }

    /// <summary>
    /// Compares this instance with a specified Dpi.
    /// </summary>
    /// <param name="other">An instance of Dpi to compare with this instance.</param>
    /// <returns>A signed integer that indicates the relative order of this instance and other.</returns>
    /// <seealso cref="System.IComparable"/>
    public int CompareTo(Dpi other)
    {
        // Null sorts before every instance.
        return other is null ? 1 : rawValue.CompareTo(other.rawValue);
    }

    /// <summary>
    /// Returns this value as a string in dots-per-inch, e.g 96 dpi, or 192 dpi.
    /// </summary>
    /// <returns>A human readable string value of this instance.</returns>
    /// <seealso cref="System.IComparable"/>
    public override String ToString()
    {
        if (Equals(MinValue))
        {
            return "Dpi.MinValue";
        }

        if (Equals(MaxValue))
        {
            return "Dpi.MaxValue";
        }

        return $"{rawValue} dpi";
    }

    /// <summary>
    /// Equality operator overload.
    /// </summary>
    /// <param name="first">Instance of dpi to compare.</param>
    /// <param name="second">Instance of dpi to compare.</param>
    /// <returns>A value indicating whether the two instances are equal. True when both are equal, otherwise false.</returns>
    public static bool operator ==(Dpi first, Dpi second)
    {
        // Two nulls are equal; null on only one side gives false.
        if (first is null || second is null)
        {
            return first is null && second is null;
        }

        return first.Equals(second);
    }

    /// <summary>
    /// Inequality operator overload.
    /// </summary>
    /// <param name="left">Instance of dpi to compare.</param>
    /// <param name="right">Instance of dpi to compare.</param>
    /// <returns>A value indicating whether the two instances are unequal. True when they are unequal, otherwise false.</returns>
    public static bool operator !=(Dpi left, Dpi right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Returns a value indicating whether the left instance of dpi is larger than the right instance.
    /// </summary>
    /// <param name="left">Instance of dpi to compare.</param>
    /// <param name="right">Instance of dpi to compare.</param>
    /// <returns>A value indicating whether the left instance of dpi is larger than the right instance.</returns>
    public static bool operator >(Dpi left, Dpi right)
    {
        // Unlike CompareTo, the ordering operators do not check for null and throw on a null
        // operand.
        return left.rawValue > right.rawValue;
    }

    /// <summary>
    /// Returns a value indicating whether the left instance of dpi is smaller than the right instance.
    /// </summary>
    /// <param name="left">Instance of dpi to compare.</param>
    /// <param name="right">Instance of dpi to compare.</param>
    /// <returns>A value indicating whether the left instance of dpi is smaller than the right instance.</returns>
    public static bool operator <(Dpi left, Dpi right)
    {
        return left.rawValue < right.rawValue;
    }

    /// <summary>
    /// Returns the next smallest DPI value.
    /// </summary>
    /// <param name="dpi">The dpi value to decrement</param>
    /// <returns>The next smallest Dpi after this one. E.G; 144 returns 120, 96 returns MinValue.</returns>
    public static Dpi operator --(Dpi dpi)
    {
        // Throws KeyNotFoundException for any value that is not in the table; only the static
        // instances are keys.
        return DecrementDictionary[dpi];
    }

    /// <summary>
    /// Returns the next largest DPI value.
    /// </summary>
    /// <param name="dpi">The dpi value to increment</param>
    /// <returns>The next largest Dpi after this one. E.G; 120 returns 144, 192 returns MaxValue.</returns>
    public static Dpi operator ++(Dpi dpi)
    {
        return IncrementDictionary[dpi];
    }

    /// <summary>
    /// Allows dpi values to be converted to double.
    /// </summary>
    /// <param name="dpi">The dpi value to covnert.</param>
    /// <returns>The double cast of the dip value.</returns>
    public static explicit operator Double(Dpi dpi)
    {
        // MinValue and MaxValue convert to int.MinValue and int.MaxValue, which keeps them far
        // from any real dpi in nearest-value searches.
        return dpi.rawValue;
    }
}
