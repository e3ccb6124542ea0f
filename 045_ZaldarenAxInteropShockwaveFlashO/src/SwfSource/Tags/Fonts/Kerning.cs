/*
 * One kerning pair: two character codes and an adjustment. Equality through ==, != and Equals
 * compares only First and Second, so pairs that differ only in Adjust count as the same.
 * FillKerning relies on this to skip pairs already present.
 */
using System.Text;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
public sealed class Kerning {
    public Kerning() {
    }

    public Kerning(char first, char second, short adjust) {
        First = first;
        Second = second;
        Adjust = adjust;
    }

    public char First {
        get;
        set;
    }

    public char Second {
        get;
        set;
    }

    public short Adjust {
        get;
        set;
    }

    public override bool Equals(object obj) {
        if (obj is null)
            return false;
        if (obj.GetType() != GetType())
            return false;
        Kerning other = (Kerning)obj;
        if (this != other)
            return false;
        return true;
    }

    public override int GetHashCode() {
        // Parsed as First << (16 + Second), with C# taking the shift count modulo 32; it depends
        // only on the two codes, consistent with equality.
        return First << 16 + Second;
    }

    /// <summary>
    /// Two nulls are equal; a null is never equal to a non-null pair.
    /// </summary>
    public static bool operator ==(Kerning k1, Kerning k2) {
        bool isEqual = false;
        if (k1 is null && k2 is null)
            return true;
        if (k1 is not null && k2 is not null && k1.First == k2.First && k1.Second == k2.Second)
            isEqual = true;
        return isEqual;
    }

    public static bool operator !=(Kerning k1, Kerning k2) {
        return !(k1 == k2);
    }

    public override string ToString() {
        StringBuilder sb = new StringBuilder("(");
        sb.Append(First);
        sb.Append(',');
        sb.Append(Second);
        sb.Append(',');
        sb.Append(Adjust);
        sb.Append(')');
        return sb.ToString();
    }
}
