/*
 * A reference from an asset consumer to an asset: a primary asset plus variants that are looked up
 * per language with the ForLanguage methods. It serializes through ISerializable, using
 * GetObjectData and SetObjectData overloads that take entry names, and to an XElement under a
 * given XName. UpdateAsset swaps an asset by its old guid, and ReplacePrimaryAsset swaps only the
 * primary.
 */
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IAssetReference : ISerializable
{
    IAsset PrimaryAsset { get; set; }

    IAsset Asset { get; set; }

    Guid AssetGuid { get; set; }

    void IncrementUsageCountForConsumer();

    void WriteToXElement(IXWriter writer, XElement element, XName name);

    void ReadFromXElement(XElement element, XName name);

    IEnumerable<Guid> GetAssetGuids();

    IEnumerable<Guid> GetAssetGuidsForLanguage(ILanguage language);

    IEnumerable<IAsset> GetAssets();

    IAsset GetAssetForLanguage(ILanguage language);

    bool HasAssetForLanguage(ILanguage language);

    /// <summary>
    /// The addAction receives the calculator and an asset guid.
    /// </summary>
    void AddAssetReference(IAssetUsageCalculator calculator, Action<IAssetUsageCalculator, Guid> addAction);

    bool ContainsAssetGuid(Guid assetGuid);

    void UpdateAsset(Guid oldAssetGuid, IAsset newAsset);

    void ReplacePrimaryAsset(IAsset newPrimaryAsset);

    /// <summary>
    /// primaryName names the primary entry; variantsName is optional.
    /// </summary>
    void GetObjectData(SerializationInfo info, StreamingContext context, string primaryName, string variantsName = null);

    /// <summary>
    /// Handles one SerializationEntry per call and returns a bool; both names default to null.
    /// </summary>
    bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context, string primaryName = null,
        string variantsName = null);
}
