using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Translation;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace Zaldaren.Tests.Globalization
{
    public class CourseTranslatorTests : IDisposable
    {
        private static readonly TranslationContext Context = new TranslationContext("key", "Course", "course.story", false, "3.1", string.Empty);
        private readonly List<string> files = new List<string>();

        public void Dispose()
        {
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task ServiceErrorsAndEmptyUnitListsLeaveTheCourseUnchanged()
        {
            var title = new TextUnit { Id = "title", SourceText = "Hello world" };
            var failing = new Service(this) { Error = TranslationRequestError.LimitExceeded };

            var result = await new CourseTranslator(Context, failing, new Product()).TranslateAsync(
                "project", new Language("en-US"), new (ILanguage, Formality)[] { (new Language("fr-FR"), Formality.Default) }, null,
                new List<ITranslationTextUnit> { title });

            Assert.Equal(TranslationRequestError.LimitExceeded, result.Error);
            Assert.Empty(title.Applied);

            var idle = new Service(this);
            var empty = await new CourseTranslator(Context, idle, new Product()).TranslateAsync(
                "project", new Language("en-US"), new (ILanguage, Formality)[] { (new Language("fr-FR"), Formality.Default) }, null,
                new List<ITranslationTextUnit>());

            Assert.Empty(empty.Ok);
            Assert.Empty(idle.Requests);
        }

        [Fact]
        public void MediaResultsAreAppliedToTheUnitOfTheirSourceFile()
        {
            var translated = NewFile(".mp4");
            var intro = new MediaUnit("intro.mp4");
            var outro = new MediaUnit("outro.mp4");
            var silent = new MediaUnit("silent.mp4");
            var transcript = new List<MediaTranslationTranscriptSegment> { new MediaTranslationTranscriptSegment { Text = "Hello", StartSeconds = 0, EndSeconds = 1 } };
            var results = new List<MediaTranslationResult>
            {
                new MediaTranslationResult("intro.mp4", true, transcript, new List<MediaTranslationTranscriptResult>
                {
                    new MediaTranslationTranscriptResult(true, "intro.mp4", "de-DE", translated, "request", transcript, "complete", null) { IsTranslatable = true },
                    // Translated, but its file never arrived: not applied.
                    new MediaTranslationTranscriptResult(true, "intro.mp4", "fr-FR", translated + ".missing", "request", transcript, "complete", null) { IsTranslatable = true },
                }),
                new MediaTranslationResult("silent.mp4", false, null, new List<MediaTranslationTranscriptResult>()),
                // No unit has this source file.
                new MediaTranslationResult("other.mp4", true, transcript, new List<MediaTranslationTranscriptResult>()),
            };

            new MediaTranslator(Context, new Service(this)).ApplyMediaTranslations("project", new Language("en-US"), new List<ITranslationMediaUnit> { intro, outro, silent }, results);

            Assert.Same(transcript, intro.SourceTranscript);
            Assert.Equal(new[] { "de-DE" }, intro.Targets.Select(t => t.Language.Name));
            Assert.True(results[0].TargetTranslations[0].Applied);
            Assert.False(results[0].TargetTranslations[1].Applied);
            Assert.False(silent.IsTranslatable);
            Assert.Null(outro.SourceTranscript);
            Assert.Empty(outro.Targets);
        }

        private string NewFile(string extension)
        {
            var file = Path.Combine(Path.GetTempPath(), "course-translator-" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, "media");
            files.Add(file);
            return file;
        }

        /// <summary>
        /// The translation service (the 360 API in the program): it reads the sent HTML and writes
        /// the translated copy for each target.
        /// </summary>
        private sealed class Service : ITranslator
        {
            private readonly CourseTranslatorTests owner;

            public Service(CourseTranslatorTests owner) => this.owner = owner;

            public (string From, string To) Replace { get; set; }

            public TranslationRequestError Error { get; set; }

            public List<BulkTranslationParameters> Requests { get; } = new List<BulkTranslationParameters>();

            public string SentHtml { get; private set; }

            public Task<MediaVideoSupportedLanguages> GetVideoLanguagePairsAsync(CancellationToken cancellationToken = default) =>
                Task.FromResult<MediaVideoSupportedLanguages>(null);

            public Task<string> UploadContentFileAsync(string filePath, CancellationToken cancellationToken) =>
                throw new NotSupportedException();

            public Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TryTranslateDocumentInBulkAsync(BulkTranslationParameters parameters, CancellationToken cancellationToken)
            {
                Requests.Add(parameters);
                if (Error != TranslationRequestError.None)
                {
                    return Task.FromResult<Result<List<BulkTranslationResult>, TranslationRequestError>>(Error);
                }

                SentHtml = File.ReadAllText(parameters.InputFileName);
                var results = parameters.TargetLanguages.Select(target =>
                {
                    var output = owner.NewFile(".html");
                    File.WriteAllText(output, SentHtml.Replace(Replace.From, Replace.To));
                    return new BulkTranslationResult(true, target.LanguageTag, output);
                }).ToList();
                return Task.FromResult<Result<List<BulkTranslationResult>, TranslationRequestError>>(results);
            }

            public Task<List<MediaTranslationResult>> TranslateMediaInBulkAsync(BulkMediaTranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken) =>
                Task.FromResult(new List<MediaTranslationResult>());

            public Task<List<MediaTranslationResult>> RetranslateMediaInBulkAsync(BulkMediaRetranslationParameters parameters, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken) =>
                Task.FromResult(new List<MediaTranslationResult>());
        }

        private sealed class Product : IProductInformationBase
        {
            public Version AssemblyVersion => new Version(3, 1);
            public int BuildConfigurationMajorVersion => 3;
            public string ChannelVersionedPathSegment => "3";
            public string InformationalVersion => "3.1";
            public string ProductEnumAsString => "Editor";
            public string ProductName => "Editor";
            public string VersionedPathSegment => "3";
        }

        private sealed class MediaUnit : ITranslationMediaUnit
        {
            public MediaUnit(string sourceFile) => SourceFile = sourceFile;

            public string DisplayName => SourceFile;
            public string SourceFile { get; }
            public bool? IsTranslatable { get; private set; }
            public List<MediaTranslationTranscriptSegment> Transcript => SourceTranscript;
            public List<MediaTranslationTranscriptSegment> SourceTranscript { get; private set; }
            public List<(ILanguage Language, MediaTranslationTranscriptResult Result)> Targets { get; } = new List<(ILanguage, MediaTranslationTranscriptResult)>();
            public void SetSourceMediaTranscript(List<MediaTranslationTranscriptSegment> transcript) => SourceTranscript = transcript;
            public void SetTargetMediaForLanguage(ILanguage language, MediaTranslationTranscriptResult mediaTranslationTranscript) => Targets.Add((language, mediaTranslationTranscript));
            public void SetTargetMediaIsNotTranslatable() => IsTranslatable = false;
            public bool ShouldMediaBeTranslatedForLanguage(ILanguage language) => true;
        }

        private sealed class TextUnit : ITranslationTextUnit
        {
            public List<TranslationArgs> Applied { get; } = new List<TranslationArgs>();
            public string Id { get; set; }
            public string SourceText { get; set; } = "";
            public string SourceDocument { get; set; }
            public Guid TranslationNodeGuid { get; } = Guid.NewGuid();
            public TranslationUnitFormat TranslationUnitFormat { get; set; }
            public string TargetText { get; set; }
            public string TargetDocument { get; set; }
            public TranslationUnitLoadResult LoadResult { get; set; }
            public string DisplayName => Id;
            public string FlattenedSourceDocument => SourceText;
            public string SourceCheckSum => null;
            public TranslationMetaData MetaData => null;
            public IEnumerable<string> GroupIds => new string[0];
            public TranslationsPath Path => new TranslationsPath(new[] { "slide", "scene1", Id });
            public string ParentId => null;
            public bool ShouldBeTranslated => true;
            public string SourceRtf => null;
            public string TargetRtf { set { } }
            public string ParentDisplayName => null;
            public IList<WordHyperLink> GetWordHyperlinks() => new List<WordHyperLink>();
            public void FixHyperLinks(IList<WordHyperLink> hyperlinks) { }
            public void SetTargetDocumentForLanguage(TranslationArgs args) => Applied.Add(args);
            public void SetTargetTextForLanguage(TranslationArgs args) => Applied.Add(args);
            public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum) => true;
            public string GetLocalizedTextForLanguage(ILanguage language) => null;
            public string GetLocalizedDocumentForLanguage(ILanguage language) => null;
            public void SetSourceCheckSumForAllLanguages() { }
        }
    }
}
