using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    /// <summary>
    /// A message exchanged with the 360° media editor as JSON: camel-case names, and the
    /// properties marked ThreeSixtyDegreeMediaMarkerIgnorePropAttribute left out on request.
    /// </summary>
    public abstract class ThreeSixtyDegreeMediaEditorMessageData<T> : IThreeSixtyDegreeMediaEditorMessageData
    {
        private static readonly JsonSerializerSettings Settings = new()
        {
            ContractResolver = new ThreeSixtyDegreeMediaMarkerDataContractResolver()
        };

        private static readonly JsonSerializerSettings FilteringSettings = new()
        {
            ContractResolver = new ThreeSixtyDegreeMediaMarkerDataContractResolver { FilterIgnoredProperties = true }
        };

        public string ToJson(bool filterIgnoredProperties = false)
        {
            return JsonConvert.SerializeObject(this, filterIgnoredProperties ? FilteringSettings : Settings);
        }

        public static T FromJson(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }
    }
}
