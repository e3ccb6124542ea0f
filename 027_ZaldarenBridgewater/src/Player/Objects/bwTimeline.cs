using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Translation;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// The timeline of a slide or layer: its duration and the tick events that run actions at
    /// given times. Other languages may have their own duration and tick times.
    /// </summary>
    public class bwTimeline : bwObject, IPlayerTimeline
    {
        [XmlAttribute("duration")]
        [JsonProperty(PropertyName = "duration")]
        public int Duration { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public Dictionary<ILanguage, int> VariantDurations { get; } = new Dictionary<ILanguage, int>();

        /// <summary>
        /// The tick event at the given time collects the action; a new one is made for a time
        /// not seen yet.
        /// </summary>
        public bwEvtTimeline AddAction(int time, bwAction action, Dictionary<ILanguage, int> variantTimes = null)
        {
            var tick = FindAllEvents<bwEvtTimeline>().FirstOrDefault(e => e.Time == time);
            if (tick == null)
            {
                tick = new bwEvtTimeline(time, variantTimes);
                AddEvent(tick);
            }
            else if (variantTimes != null && tick.VariantTimes != null)
            {
                foreach (var variant in variantTimes)
                {
                    tick.VariantTimes[variant.Key] = variant.Value;
                }
            }

            tick.AddAction(action);
            return tick;
        }

        /// <summary>Orders the tick events by their time (ticks of equal time keep their order).</summary>
        public void SortEvents()
        {
            var ticks = FindAllEvents<bwEvtTimeline>();
            foreach (var tick in ticks)
            {
                RemoveEvent(tick);
            }

            foreach (var tick in ticks.OrderBy(tick => tick.Time))
            {
                AddEvent(tick);
            }
        }

        /// <summary>
        /// This timeline in the given language: the language's duration and tick times where it
        /// has its own, under the slide's id.
        /// </summary>
        public bwLanguageTimeline ToLanguageTimeline(bwSlideBase slide, ILanguage language)
        {
            var timeline = new bwLanguageTimeline(slide.Id)
            {
                Duration = language != null && VariantDurations.TryGetValue(language, out var duration) ? duration : Duration
            };

            foreach (var evt in Events ?? new List<bwEvent>())
            {
                if (evt is bwEvtTimeline tick && language != null && tick.VariantTimes != null && tick.VariantTimes.TryGetValue(language, out var time))
                {
                    var languageTick = new bwEvtTimeline(time);
                    foreach (bwAction action in tick.Actions.Actions ?? new List<bwAction>())
                    {
                        languageTick.AddAction(action);
                    }
                    timeline.AddEvent(languageTick);
                }
                else
                {
                    timeline.AddEvent(evt);
                }
            }

            return timeline;
        }
    }
}
