/*
 * Carries the outcome of a question file import: the parsed questions, per-line errors, an
 * optional location string for a parse error, and a status. The three constructors cover a full
 * result, a bare status, and a file read failure, which always sets the status to
 * ErrorReadingFile. A null errors or questions argument becomes an empty array, so readers never
 * need a null check on either array.
 */
using System;
using System.Linq;

namespace ElbeLia.Import.QuestionFile.Model
{
    sealed class ImportQuestionsResults
    {
        public ImportQuestionsResults(QuestionImportError[] errors, ImportedQuestion[] questions, string parseErrorLocationString, Status status)
        {
            this.ImportErrors = errors ?? Array.Empty<QuestionImportError>();
            this.Questions = questions ?? Array.Empty<ImportedQuestion>();
            ParseErrorLocationString = parseErrorLocationString;
            ImportStatus = status;
        }

        public ImportQuestionsResults(Status status)
        {
            this.ImportErrors = Array.Empty<QuestionImportError>();
            this.Questions = Array.Empty<ImportedQuestion>();
            ImportStatus = status;
        }

        public ImportQuestionsResults(QuestionFileReadFailureReason readFailre)
        {
            FileReadFailure = readFailre;
            ImportStatus = Status.ErrorReadingFile;
            this.ImportErrors = Array.Empty<QuestionImportError>();
            this.Questions = Array.Empty<ImportedQuestion>();
        }

        public QuestionFileReadFailureReason? FileReadFailure { get; private set; }

        public QuestionImportError[] ImportErrors { get; private set; }

        public ImportedQuestion[] Questions { get; private set; }

        public string ParseErrorLocationString { get; set; }

        public Status ImportStatus { get; private set; }

        public enum Status
        {
            Success,
            ErrorReadingFile,
            OneOrMoreParsingErrors,
        }

        /// <summary>
        /// True only when the status is Success, there are no errors and no read failure. A result
        /// built as Success but given errors still reports false.
        /// </summary>
        public bool ImportSuccessful => this.ImportStatus == Status.Success && (this.ImportErrors == null || this.ImportErrors.Any() == false) && (this.FileReadFailure.HasValue == false);
    }
}
