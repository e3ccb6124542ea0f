using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;
using Xunit;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Zaldaren.Translation;

namespace Zaldaren.Tests.ThreeSixtyModel
{
    /// <summary>
    /// The 360 contracts as the desktop service and its clients exchange them: with the JSON-RPC
    /// link's MessagePack options, which put the 360 model's generated resolver in the chain.
    /// </summary>
    public class ContractSerializationTests
    {
        private static readonly MessagePackSerializerOptions Options = new JsonRpcConfigurationFactory().Create().GetSerializerOptions();

        private static T RoundTrip<T>(T value) => MessagePackSerializer.Deserialize<T>(MessagePackSerializer.Serialize(value, Options), Options);

        [Fact]
        public void TranslationParametersKeepTheirTargetsAndCourseContext()
        {
            var parameters = new BulkTranslationParameters
            {
                InputFileName = "course.html",
                SourceLanguageCode = "en-US",
                LanguageMapVersion = 3,
                TargetLanguages = new List<ApiTargetLanguage> { new ApiTargetLanguage("fr-FR", Formality.More) },
                TranslationContext = new TranslationContext("p1", "Course", "course.story", true, "3.98", "a,b").WithSourceContentId("c9"),
            };

            var back = RoundTrip(parameters);

            Assert.Equal("course.html", back.InputFileName);
            Assert.Equal(3, back.LanguageMapVersion);
            Assert.Equal(new ApiTargetLanguage("fr-FR", Formality.More), Assert.Single(back.TargetLanguages));
            Assert.Equal(parameters.TranslationContext, back.TranslationContext);
        }

        [Fact]
        public void AServiceReplyReadFromJsonKeepsItsPrivatelySetMembers()
        {
            var request = JsonConvert.DeserializeObject<TranslationRequest>(
                "{\"translationRequestId\":\"r1\",\"expiresAt\":\"2999-01-01T00:00:00Z\",\"isSettled\":true," +
                "\"translationProgress\":[{\"status\":\"complete\",\"targetLanguage\":{\"languageTag\":\"de-DE\",\"formality\":2}}]}");

            var back = RoundTrip(request);

            Assert.Equal("r1", back.TranslationRequestId);
            Assert.True(back.IsSettled);
            Assert.False(back.Expired);
            var progress = Assert.Single(back.TranslationProgresses);
            Assert.Equal("complete", progress.Status);
            Assert.Equal("de-DE", progress.TargetLanguage.LanguageTag);
        }

        [Fact]
        public void ATranslationOutcomeCarriesEitherItsResultsOrItsError()
        {
            Result<List<BulkTranslationResult>, TranslationRequestError> denied = TranslationRequestError.LimitExceeded;
            Result<List<BulkTranslationResult>, TranslationRequestError> translated = new List<BulkTranslationResult>
            {
                new BulkTranslationResult(true, "fr-FR", "out.html", "tm1") { ProgressStatus = "insufficient credits", FailedCount = 2 },
            };

            var deniedBack = RoundTrip(denied);
            var translatedBack = RoundTrip(translated);

            Assert.True(deniedBack.HasError);
            Assert.Equal(TranslationRequestError.LimitExceeded, deniedBack.Error);
            Assert.False(translatedBack.HasError);
            var result = Assert.Single(translatedBack.Ok);
            Assert.True(result.Translated);
            Assert.Equal("tm1", result.TranslationMemoryReportId);
            Assert.True(result.InsufficientCredits);
            Assert.Equal(2, result.FailedCount);
        }

        [Fact]
        public void WriterSessionDataRoundTripsThroughTheGeneratedFormatter()
        {
            var back = RoundTrip(new AiConnectWriterData("s1", "course-1", 2, 1));

            Assert.Equal("s1", back.SessionId);
            Assert.Equal("course-1", back.CourseId);
            Assert.Equal(2, back.RetryAttempt);
            Assert.Equal(1, back.WentBack);
        }
    }
}
