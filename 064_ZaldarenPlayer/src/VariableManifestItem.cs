/*
 * A single variable-manifest entry holding a name, a type, a value and a resume flag, all
 * serialized. Equality is by value, using ordinal string comparison, and the hash combines the
 * same four fields, so equal items hash alike in dictionaries and sets.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[DataContract]
public sealed class VariableManifestItem : IEquatable<VariableManifestItem>
{
    public VariableManifestItem(string name, eVarType variableType, string value, bool resume)
    {
        Name = name;
        VariableType = variableType;
        Value = value;
        Resume = resume;
    }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public eVarType VariableType { get; set; }

    [DataMember]
    public string Value { get; set; }

    [DataMember]
    public bool Resume { get; set; }

    public bool Equals(VariableManifestItem other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Name and Value compare ordinally and case-sensitively, and two null names or two null
        // values count as equal.
        return string.Equals(Name, other.Name, StringComparison.Ordinal) && VariableType == other.VariableType &&
               string.Equals(Value, other.Value, StringComparison.Ordinal) && Resume.Equals(other.Resume);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj is VariableManifestItem && Equals((VariableManifestItem)obj);
    }

    public override int GetHashCode()
    {
        // Each step multiplies by 397 and XORs in the next field, and unchecked lets overflow wrap
        // instead of throwing.
        unchecked
        {
            int hashCode = Name?.GetHashCode(StringComparison.Ordinal) ?? 0;

            hashCode = hashCode * 397 ^ (int) VariableType;

            hashCode = hashCode * 397 ^ (Value?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = hashCode * 397 ^ Resume.GetHashCode();

            return hashCode;
        }
    }

    /// <summary>
    /// Static object.Equals handles nulls: two nulls are equal, a single null is not, and otherwise
    /// it calls the override above.
    /// </summary>
    public static bool operator ==(VariableManifestItem left, VariableManifestItem right) => Equals(left, right);

    public static bool operator !=(VariableManifestItem left, VariableManifestItem right) => !Equals(left, right);
}
