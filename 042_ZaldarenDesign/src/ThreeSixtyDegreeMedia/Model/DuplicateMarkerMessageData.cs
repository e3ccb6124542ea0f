/*
 * Carries the data for a marker duplication message: the source id and the data of the copy. Both
 * are get-only properties set once in the constructor, and JsonProperty makes Json.NET write them
 * although they are internal.
 */
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    internal sealed class DuplicateMarkerMessageData : ThreeSixtyDegreeMediaEditorMessageData<DuplicateMarkerMessageData>
    {
        [JsonProperty]
        internal string SourceId { get; }

        [JsonProperty]
        internal MarkerMessageData DuplicatedMarkerData { get; }

        internal DuplicateMarkerMessageData(string sourceId, MarkerMessageData duplicatedMarkerData)
        {
            SourceId = sourceId;
            DuplicatedMarkerData = duplicatedMarkerData;
        }
    }
}
