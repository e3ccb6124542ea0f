using System;
using System.IO;
using ElbeLia.Import.Engage;
using ElbeLia.Import.QuestionFile;
using Xunit;
using Zaldaren.EngageImport;
using Zaldaren.Tests.Foundation;
using Zaldaren.Threading;

namespace Zaldaren.Tests.Import
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class ImportJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public ImportJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // An Engage course imported through the 035 helper program as the importer starts it: with no
        // Engage here the helper ends NotInstalled, and the importer reports that result as such.
        [Fact]
        public void AnEngageImportWithoutEngageIsReportedAsNotInstalled()
        {
            var folder = Path.Combine(fixture.LogsDirectory, "engage " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var course = Path.Combine(folder, "course.intr");
            File.WriteAllText(course, "<interaction />");
            var importer = new ElbeLia.Import.Engage.EngageImporter();

            var viewData = importer.FetchSlideSelectionInfo(course, new Progress());

            Assert.Equal(EngageImportResult.NotInstalled, viewData.Status);
            var description = importer.ProcessFetchCompleteErrorStatus(course, viewData.Status);
            Assert.Equal(ElbeLia.Properties.Resources.EngageImport_ErrorEngageNotInstalled, description.Title);
            Assert.Equal(ElbeLia.Properties.Resources.EngageImport_ErrorEngageNotInstalledMessage, description.ErrorMessage);
        }

        // A text question file: its well formed question is offered, and a question with a second
        // answer marked correct is reported with its line, as the import asks the user to go on.
        [Fact]
        public void ATextQuestionFilesMalformedLineIsReportedAndItsGoodQuestionOffered()
        {
            var path = Path.Combine(fixture.LogsDirectory, "questions " + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, new[]
            {
                "MC", "10", "What is 2 + 2?", "*4", "5", "",
                "MC", "10", "Which is a colour?", "*Red", "*Blue",
            });
            var importer = new QuestionFileImporter();
            object errorState = null;
            var allowContinue = false;
            importer.ContinuationError += (_, e) =>
            {
                errorState = e.ErrorState;
                allowContinue = e.AllowContinue;
                e.Cancel = true;
            };

            var viewData = (QuestionFileImportViewData)importer.FetchSlideSelectionInfo(path, new Progress());

            Assert.True(allowContinue);
            var question = Assert.Single(viewData.Questions);
            Assert.Equal(10, question.Score);
            var description = importer.ProcessContinuationError(errorState, allowContinue);
            Assert.Equal(ElbeLia.Properties.Resources.QuestionFormatIssue, description.Title);
            var error = string.Format(ElbeLia.Properties.Resources.QuestionsCannotHaveMoreThanOneCorrectAnswer, ElbeLia.Properties.Resources.MultipleChoice);
            Assert.Contains(string.Format(ElbeLia.Properties.Resources.LineXError, 11, error), description.ErrorMessage);
        }

        // A text question file with one good and one malformed question: the message offers to go
        // on with the properly formatted questions, as the import allows it.
        [Fact]
        public void ATextQuestionFilesErrorOffersToContinueWithItsGoodQuestions()
        {
            var path = Path.Combine(fixture.LogsDirectory, "questions " + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, new[] { "MC", "10", "What is 2 + 2?", "*4", "5", "", "MC", "10", "Which is a colour?", "*Red", "*Blue" });
            var importer = new QuestionFileImporter();
            object errorState = null;
            importer.ContinuationError += (_, e) =>
            {
                errorState = e.ErrorState;
                e.Cancel = true;
            };

            importer.FetchSlideSelectionInfo(path, new Progress());

            var description = importer.ProcessContinuationError(errorState, true);
            Assert.Contains(ElbeLia.Properties.Resources.ContinueWithProperlyFormattedQuestions, description.ErrorMessage);
        }

        // A fill-in-the-blank question whose acceptable answers carry the asterisk is offered
        // without an error.
        [Fact]
        public void AFillInTheBlankQuestionWithItsAnswersMarkedIsOfferedWithoutAnError()
        {
            var path = Path.Combine(fixture.LogsDirectory, "questions " + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, new[] { "FIB", "10", "The capital of France is", "*Paris", "*paris" });
            var importer = new QuestionFileImporter();
            var errorRaised = false;
            importer.ContinuationError += (_, e) =>
            {
                errorRaised = true;
                e.Cancel = true;
            };

            var viewData = (QuestionFileImportViewData)importer.FetchSlideSelectionInfo(path, new Progress());

            Assert.False(errorRaised);
            Assert.Equal(10, Assert.Single(viewData.Questions).Score);
        }

        internal sealed class Progress : IProgress
        {
            public bool Cancelled => false;

            public void UpdateProgress(int progressPercentage)
            {
            }

            public void SetStatusMessage(string statusMessage)
            {
            }

            public void SetProgressType(ProgressType progressType)
            {
            }
        }
    }
}
