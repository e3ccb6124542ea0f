/*
 * Holds scoring settings for publishing. Only PassStatus and FailStatus are filled at
 * construction, copied from the calculator; every other value keeps its type default (zero, false
 * or null) until set, and both statuses can be overwritten later.
 */
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Player;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.Publish
{
    public sealed class ScoringData : InfiniteLifetimeMarshalByRefObject
    {
        public ScoringData(CompletionStatusCalculator completionStatusCalculator)
        {
            this.PassStatus = completionStatusCalculator.PassStatus;
            this.FailStatus = completionStatusCalculator.FailStatus;
        }

        public eTrackType TrackType { get; set; }

        public int PassingScore { get; set; }

        public bool AddScoreRef { get; set; }

        public eScoreType ScoreType { get; set; }

        public string ScoreRefKey { get; set; }

        public int ScoreWeight { get; set; }

        public int ScoreMax { get; set; }

        public int ViewThreshold { get; set; }

        public SlidesViewedMode SlidesViewedMode { get; set; }

        public ePassStatus PassStatus { get; set; }

        public eFailStatus FailStatus { get; set; }
    }
}
