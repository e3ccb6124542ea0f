using System;
using System.IO;
using Xunit;
using Zaldaren.QuizmakerImport;

namespace Zaldaren.Tests.QuizmakerImport
{
    /// <summary>
    /// The legacy quiz tool (QMImporter.zip beside the program) is not here: the import runs in its
    /// own domain, fails to open the tool and reports the failure.
    /// </summary>
    public class QuizmakerImporterTests : IDisposable
    {
        private readonly string quizFile = Path.Combine(Path.GetTempPath(), "qm-" + Guid.NewGuid().ToString("N") + ".quiz");

        public QuizmakerImporterTests() => File.WriteAllText(quizFile, "not a quiz the tool could read");

        public void Dispose() => File.Delete(quizFile);

        [Fact]
        public void ImportWithoutTheLegacyToolReportsFailureAndNoProject()
        {
            var project = QuizmakerImporter.Import(quizFile, out var result);

            Assert.Null(project);
            Assert.Equal(QuizmakerImportResult.Failure, result);
        }
    }
}
