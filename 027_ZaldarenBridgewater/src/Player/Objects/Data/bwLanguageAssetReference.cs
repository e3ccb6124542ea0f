using Newtonsoft.Json;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  /// <summary>
  /// Points at a localized asset; equality depends only on the referenced asset, not on
  /// LocalizedId.
  /// </summary>
  public sealed class bwLanguageAssetReference : bwAssetBase
  {
    public const string XML_NODE_NAME = "l10nAssetRef";

    [XmlAttribute("localizedId")]
    [JsonProperty(PropertyName = "localizedId")]
    public int LocalizedId { get; set; } = -1;

    [XmlIgnore]
    [JsonIgnore]
    public bwAsset Asset { get; set; }

    public override bool Equals(object obj)
    {
      return ReferenceEquals(this, obj)
        || ((obj is bwLanguageAssetReference reference) && !(Asset is null) && object.Equals(Asset, reference.Asset));
    }

    public override int GetHashCode()
    {
      // With no asset the hash falls back to reference identity, so two asset-less references are
      // never equal and hash apart.
      return Asset?.GetHashCode() ?? base.GetHashCode();
    }

    #region public operator == (bwLanguageAssetReference, bwLanguageAssetReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageAssetReference are equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageAssetReference.</param>
    /// <param name="right"> A instance of bwLanguageAssetReference.</param>
    /// <returns> True if the value of left is equal to the value of right; otherwise, false. </returns>
    public static bool operator ==(bwLanguageAssetReference left, bwLanguageAssetReference right)
    {
      // One side null and the other not is always unequal; both null counts as equal.
      if ((left is null) != (right is null))
      {
        return false;
      }
      return left is null || left.Equals(right);
    }

    #endregion

    #region public operator != (bwLanguageAssetReference, bwLanguageAssetReference) : bool

    /// <summary>
    /// Returns a value indicating whether two instances of bwLanguageAssetReference are not equal.
    /// </summary>
    /// <param name="left"> An instance of bwLanguageAssetReference.</param>
    /// <param name="right"> A instance of bwLanguageAssetReference.</param>
    /// <returns> True if the value of left is not equal to the value of right; otherwise, false. </returns>
    public static bool operator !=(bwLanguageAssetReference left, bwLanguageAssetReference right)
    {
      return !(left == right);
    }

    #endregion

    #region Public Methods -------------------------------------------------------------------------------------------

    public bwLanguageAssetReference()
    {
    }

    #endregion
  }
}
