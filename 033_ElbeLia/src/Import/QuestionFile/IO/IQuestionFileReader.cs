/*
 * Disposable reader that returns every question from a file and exposes a parse error location
 * string.
 */
using System;
namespace ElbeLia.Import.QuestionFile.IO;

internal interface IQuestionFileReader : IDisposable
{
    QuestionFileReaderResult ReadAllQuestions(string fileName);

    string ParseErrorLocationString { get; }
}
