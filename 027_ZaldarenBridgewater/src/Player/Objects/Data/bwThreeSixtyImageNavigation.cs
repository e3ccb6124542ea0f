using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// The progress indicator of a 360° image: its kind, colours, whether it shows, and (in
    /// previews) the texts it counts the markers with.
    /// </summary>
    public sealed class bwThreeSixtyImageNavigation : bwInfiniteLifetimeMarshalByRefObject
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "textColor")]
        public string TextColor { get; set; }

        [JsonProperty(PropertyName = "backgroundColor")]
        public string BackgroundColor { get; set; }

        [JsonProperty(PropertyName = "visible")]
        public bool Visible { get; set; }

        [JsonProperty(PropertyName = "totalItemsText", NullValueHandling = NullValueHandling.Ignore)]
        public string TotalItemsText { get; set; }

        [JsonProperty(PropertyName = "totalItemText", NullValueHandling = NullValueHandling.Ignore)]
        public string TotalItemText { get; set; }

        [JsonProperty(PropertyName = "countOfTotalText", NullValueHandling = NullValueHandling.Ignore)]
        public string CountOfTotalText { get; set; }

        [JsonProperty(PropertyName = "countOfTotalVisitedText", NullValueHandling = NullValueHandling.Ignore)]
        public string CountOfTotalVisitedText { get; set; }
    }
}
