/*
 * Holds one content file's identifiers, language, type, owner, subscription and size. Names map to
 * camelCase JSON names for Newtonsoft and to property-name keys for MessagePack, and private
 * setters keep outside callers from changing the values.
 */
using System;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(keyAsPropertyName: true)]
public sealed partial class ContentFile
{
    [JsonProperty(PropertyName = "contentId")]
    public string ContentId { get; private set; }

    [JsonProperty(PropertyName = "fileName")]
    public string FileName { get; private set; }

    [JsonProperty(PropertyName = "contentLang")]
    public string ContentLang { get; private set; }

    [JsonProperty(PropertyName = "contentType")]
    public string ContentType { get; private set; }

    [JsonProperty(PropertyName = "userId")]
    public string UserId { get; private set; }

    [JsonProperty(PropertyName = "subscriptionId")]
    public string SubscriptionId { get; private set; }

    /// <summary>
    /// Size is carried as a string, not a number, so any parsing falls to the reader.
    /// </summary>
    [JsonProperty(PropertyName = "fileSize")]
    public string FileSize { get; private set; }
}
