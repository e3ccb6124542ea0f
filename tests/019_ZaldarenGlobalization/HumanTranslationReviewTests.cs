using System;
using System.Collections.Generic;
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
