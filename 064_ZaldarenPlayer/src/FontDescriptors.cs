/*
 * An ordered list of font descriptors that equals another list holding equal descriptors in the
 * same order. Its hash combines each descriptor's hash in that order, so equal lists hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Player;

[CollectionDataContract(Namespace = "")]
public class FontDescriptors : List<FontDescriptor>, IEquatable<FontDescriptors>
{
    #region Debug string when it updates

    /// <summary>
    /// other must not be null, because SequenceEqual throws on it; the object overload and the
    /// operators check for null first.
    /// </summary>
    public bool Equals(FontDescriptors other) => this.SequenceEqual(other);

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

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((FontDescriptors)obj);
    }

    public static bool operator ==(FontDescriptors left, FontDescriptors right) => Equals(left, right);

    public static bool operator !=(FontDescriptors left, FontDescriptors right) => !Equals(left, right);

    public override int GetHashCode()
    {
        var hash = new HashCode();
        foreach (var descriptor in this)
        {
            hash.Add(descriptor);
        }

        return hash.ToHashCode();
    }

    #endregion
}
