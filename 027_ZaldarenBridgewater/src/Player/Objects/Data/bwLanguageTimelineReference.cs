using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  /// <summary>
  /// Points at a localized timeline by its id only.
  /// </summary>
  public sealed class bwLanguageTimelineReference : bwInfiniteLifetimeMarshalByRefObject
  {
    [XmlAttribute("id")]
    [JsonProperty(PropertyName = "id")]
    public string StringId { get; set; } = string.Empty;

    public bwLanguageTimelineReference()
    {
    }
    
    public bwLanguageTimelineReference(string stringId)
    {
      StringId = stringId;
    }

    public override bool Equals(object obj)
    {
      return (obj is bwLanguageTimelineReference referencce) && (StringId == referencce .StringId);
    }

    public override int GetHashCode()
    {
      // Throws if StringId has been set to null; the default empty string avoids that for fresh
      // instances.
      return StringId.GetHashCode();
    }

    #region public operator == (bwLanguageTimelineReference, bwLanguageTimelineReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageTimelineReference are equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageTimelineReference.</param>
    /// <param name="right"> A instance of bwLanguageTimelineReference.</param>
    /// <returns> True if the value of left is equal to the value of right; otherwise, false. </returns>
    public static bool operator ==(bwLanguageTimelineReference left, bwLanguageTimelineReference right)
    {
      // Exactly one null is unequal; both null is equal.
      if ((left is null) != (right is null))
      {
        return false;
      }
      return left is null || left.Equals(right);
    }

    #endregion

    #region public operator != (bwLanguageTimelineReference, bwLanguageTimelineReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageTimelineReference are not equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageTimelineReference.</param>
    /// <param name="right"> A instance of bwLanguageTimelineReference.</param>
    /// <returns> True if the value of left is not equal to the value of right; otherwise, false. </returns>
    public static bool operator !=(bwLanguageTimelineReference left, bwLanguageTimelineReference right)
    {
      return !(left == right);
    }

    #endregion
  }
}
