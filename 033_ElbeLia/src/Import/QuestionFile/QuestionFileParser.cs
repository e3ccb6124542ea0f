/*
 * Reads a question file with the reader chosen by its extension, then turns each group of parsed
 * lines into a typed question through ImportedQuestionFactory, keyed by the cleaned text of the
 * group's first line. Questions that validate are kept. Errors from the reader, from unknown types
 * and from failed validation are merged, sorted by line and column, and returned with the kept
 * questions. QuestionFileReaderResult carries the reader's output: either a failure reason, or
 * arrays of line groups and parse errors that are never null.
 */
namespace ElbeLia.Import.QuestionFile
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ElbeLia.Import.QuestionFile.Model;
    using ElbeLia.Properties;
    using ElbeLia.Import.QuestionFile.IO;

    internal sealed class QuestionFileParser
    {
        public ImportQuestionsResults ReadAndParseQuestionsFromFile(string filePath)
        {
            QuestionFileReaderResult readQuestionsResult;
            string parseErrorLocationString;

            // The reader is disposed before any question is built, so the error location string is
            // copied out inside the using block.
            using (var reader = QuestionFileExtensionMap.GetQuestionFileReader(Path.GetExtension(filePath)))
            {
                readQuestionsResult = reader.ReadAllQuestions(filePath);
                parseErrorLocationString = reader.ParseErrorLocationString;
            }

            // A read failure returns only the reason, with no questions or errors.
            if (readQuestionsResult.FailureReason.HasValue)
            {
                return new ImportQuestionsResults(readQuestionsResult.FailureReason.Value);
            }

            var allErrors = new List<QuestionImportError>();
            var questions = new List<ImportedQuestion>();

            if (readQuestionsResult.ParseErrors.Any())
            {
                allErrors.AddRange(readQuestionsResult.ParseErrors);
            }

            foreach (var questionItems in readQuestionsResult.QuestionItems)
            {
                var question = ImportedQuestionFactory.GetImportedQuestion(questionItems[0].GetCleanText().Trim());
                // An unknown type adds an error on the group's first line, quoting its raw Text,
                // and the group is skipped.
                if (question == null)
                {
                    var error = new QuestionImportError(
                        string.Format(Resources.UnknownQuestionType, questionItems[0].Text),
                        questionItems[0]);
                    allErrors.Add(error);
                    continue;
                }

                // A failing question adds all its Errors and is dropped; errors held by a passing
                // question are not collected.
                if (question.ValidateQuestion(questionItems))
                {
                    questions.Add(question);
                }
                else
                {
                    allErrors.AddRange(question.Errors);
                }
            }

            // The comparer reads Line and Column from SourceLine, so every error reaching this
            // sort needs a source line.
            allErrors.Sort(new QuestionImportErrorComparer());

            // Any error, even one from a dropped question, sets OneOrMoreParsingErrors while the
            // valid questions are still returned.
            var status = allErrors.Any()
                ? ImportQuestionsResults.Status.OneOrMoreParsingErrors
                : ImportQuestionsResults.Status.Success;

            return new ImportQuestionsResults(
                allErrors.ToArray(),
                questions.ToArray(),
                parseErrorLocationString,
                status);
        }
    }

    public sealed class QuestionFileReaderResult
    {
        public QuestionFileReaderResult(QuestionFileReadFailureReason failureReason)
        {
            // FailureReason stays null in the other constructors, which is how the parser tells a
            // failed read from a successful one.
            FailureReason = failureReason;
            QuestionItems = [];
            ParseErrors = [];
        }

        public QuestionFileReaderResult(IList<ParsedQuestionItem>[] questionItems)
            : this(questionItems, null)
        {
        }

        public QuestionFileReaderResult(IList<ParsedQuestionItem>[] questionItems, QuestionImportError[] parseErrors)
        {
            // Null arrays become empty ones, so the parser can enumerate both without null checks.
            QuestionItems = questionItems ?? [];
            ParseErrors = parseErrors ?? [];
        }

        public QuestionFileReadFailureReason? FailureReason { get; private set; }

        public QuestionImportError[] ParseErrors { get; private set; }

        public IList<ParsedQuestionItem>[] QuestionItems { get; private set; }

    }
}
