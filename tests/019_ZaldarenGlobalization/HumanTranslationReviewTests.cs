using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Translation;

namespace Zaldaren.Tests.Globalization
{
    public class HumanTranslationReviewTests
    {
        [Fact]
        public void PathRoundTripsThroughItsListAndItsIdLeavesOutTypeAndEmptyParts()
        {
            var path = new TranslationsPath { PlayerObjectType = PlayerObjectType.AltText, JumpToContextId = "slide1", Id = "", PropertyName = "text" };

            Assert.Equal(new[] { "altText", "slide1", "", "text" }, path.PathList);
            Assert.Equal(path, new TranslationsPath(path.PathList));
            Assert.Equal("slide1.text", path.PathTranslationId);
            Assert.Equal("AltText.slide1..text", path.ToString());
        }

        [Fact]
        public void PathOfFewerThanThreePartsIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new TranslationsPath(new[] { "slide", "s1" }));
        }

        [Fact]
        public void UiGroupIsWrittenWithItsPathListAndMetaLeavingOutWhatIsUnset()
        {
            var group = new TranslationsUiGroup(new TranslationsPath { PlayerObjectType = PlayerObjectType.Slide, JumpToContextId = "s1", Id = "s1" })
            {
                Id = "s1",
                Title = "Intro",
                Meta = new TranslationMetaData { Type = "question", SlideDraw = new TranslationMetaData.SlideDrawData { QuestionBankId = "qb1" } }
            };

            var json = JObject.Parse(JsonConvert.SerializeObject(group));

            Assert.Equal(new[] { "slide", "s1", "s1" }, json["Path"].ToObject<string[]>());
            Assert.Equal("question", (string)json["Meta"]["Type"]);
            Assert.Equal("qb1", (string)json["Meta"]["SlideDraw"]["QuestionBankId"]);
            Assert.Null(json["Meta"]["CorrectAnswer"]);
            Assert.Null(json["Meta"]["TypeIndex"]);
            Assert.Null(json["Children"]);
        }

        [Fact]
        public void CaptionCueEditsAreGatheredIntoOneRequestWithTheLatestProposalTime()
        {
            var json = @"{ ""changes"": [
                { ""id"": ""c1"", ""path"": [""captions"", ""slide1"", ""cc1""], ""command"": { ""type"": ""update"", ""oldValue"": ""Hello"", ""newValue"": ""Hallo"" } },
                { ""id"": ""q1"", ""path"": [""captionCue"", ""slide1"", ""cc1"", ""0""], ""command"": { ""type"": ""update"", ""oldValue"": { ""t"": ""a"" }, ""newValue"": { ""t"": ""b"" } } },
                { ""id"": ""q2"", ""path"": [""captionCue"", ""slide1"", ""cc1"", ""1""], ""proposedAt"": ""2026-01-02T10:00:00Z"", ""command"": { ""type"": ""update"", ""oldValue"": { ""t"": ""c"" }, ""newValue"": { ""t"": ""d"" } } }
            ] }";

            var requests = ChangeRequestsDeserializer.Deserialize(json).Items;

            Assert.Equal(2, requests.Count);
            var cues = requests[1];
            Assert.Equal(new[] { "q1", "q2" }, cues.Ids.OrderBy(id => id));
            Assert.Equal(new[] { 0, 1 }, ((UpdateTextRequest<List<(JObject, int)>>)cues.Command).NewValue.Select(value => value.Item2));
            Assert.Equal(new DateTime(2026, 1, 2, 10, 0, 0, DateTimeKind.Utc), cues.ProposedAt);
        }

        [Fact]
        public void ReviewKeysHaveTheirPeriodsReplaced()
        {
            Assert.Equal("a_b_c", TranslationsJsonHelpers.ReplacePeriodsWithUnderscores("a.b.c"));
            Assert.Null(TranslationsJsonHelpers.ReplacePeriodsWithUnderscores(null));
        }

        [Fact]
        public void TargetTextCountsAsChangedOnlyWhenBothSnapshotsHaveTheLanguageAndDiffer()
        {
            var french = new Language("fr-FR");
            var gathered = new Dictionary<string, string> { ["fr-FR"] = "A" };

            Assert.True(TargetTextFingerprints.Changed(gathered, new Dictionary<string, string> { ["fr-FR"] = "B" }, french));
            Assert.False(TargetTextFingerprints.Changed(gathered, new Dictionary<string, string> { ["fr-FR"] = "A" }, french));
            Assert.False(TargetTextFingerprints.Changed(gathered, new Dictionary<string, string> { ["de-DE"] = "B" }, french));
            Assert.False(TargetTextFingerprints.Changed(null, gathered, french));
        }
    }
}
