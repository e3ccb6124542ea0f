using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  /// <summary>
  /// Points at a localized string by string id and table id; both must match for equality.
  /// </summary>
  public sealed class bwLanguageTextReference : bwInfiniteLifetimeMarshalByRefObject
  {
    [XmlAttribute("id")]
    [JsonProperty(PropertyName = "id")]
    public string StringId { get; set; } = string.Empty;

    [XmlAttribute("tableId")]
    [JsonProperty(PropertyName = "tableId")]
    public string TableId { get; set; } = string.Empty;

    public bwLanguageTextReference()
    {
    }

    public bwLanguageTextReference(string stringId, string tableId)
    {
      StringId = stringId;
      TableId = tableId;
    }

    public override bool Equals(object obj)
    {
      return (obj is bwLanguageTextReference referencce)                // Smart cast
        && (StringId == referencce.StringId) && (TableId == referencce.TableId);
    }

    public override int GetHashCode()
    {
      // XOR of both parts; a pair whose ids are swapped hashes the same, which is allowed since
      // equality still compares each part. Setting either id to null makes this throw.
      return StringId.GetHashCode() ^ TableId.GetHashCode();
    }

    #region public operator == (bwLanguageTextReference, bwLanguageTextReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageTextReference are equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageTextReference.</param>
    /// <param name="right"> A instance of bwLanguageTextReference.</param>
    /// <returns> True if the value of left is equal to the value of right; otherwise, false. </returns>
    public static bool operator ==(bwLanguageTextReference left, bwLanguageTextReference right)
    {
      // Exactly one null is unequal; both null is equal; otherwise the comparison goes to Equals.
      if ((left is null) != (right is null))
      {
        return false;
      }
      return left is null || left.Equals(right);
    }

    #endregion

    #region public operator != (bwLanguageTextReference, bwLanguageTextReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageTextReference are not equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageTextReference.</param>
    /// <param name="right"> A instance of bwLanguageTextReference.</param>
    /// <returns> True if the value of left is not equal to the value of right; otherwise, false. </returns>
    public static bool operator !=(bwLanguageTextReference left, bwLanguageTextReference right)
    {
      return !(left == right);
    }

    #endregion
  }
}
