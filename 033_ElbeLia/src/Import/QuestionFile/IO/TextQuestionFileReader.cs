using System.Collections.Generic;
using System.IO;
using System.Text;
using ElbeLia.Import.QuestionFile.Model;
using ElbeLia.Properties;
using Zaldaren;

namespace ElbeLia.Import.QuestionFile.IO
{
	/// <summary>
	/// Reads questions as blocks of lines: each starts with a question-type line and ends at a
	/// blank line or end of file.
	/// </summary>
	internal sealed class TextQuestionFileReader : DisposableBase, IQuestionFileReader
	{
		private readonly List<QuestionImportError> importErrors = new List<QuestionImportError>();
		private long currentLineNumber = 0;

		public QuestionFileReaderResult ReadAllQuestions(string filePath)
		{
			// Reset so line numbers in results start at 1 on every call; importErrors is
			// cleared so only errors from this call are returned.
			currentLineNumber = 0;
			importErrors.Clear();
			var questionList = new List<IList<ParsedQuestionItem>>();

			// Encoding.Default applies only when the file has no byte order mark, since BOM
			// detection is on.
			using (var stream = new StreamReader(filePath, Encoding.Default, true))
			{
				List<ParsedQuestionItem> currentQuestionLines;
				do
				{
					currentQuestionLines = ReadQuestionText(stream);
					if (currentQuestionLines != null)
					{
						questionList.Add(currentQuestionLines);
					}
				}
				while (currentQuestionLines != null);
			}

			return new QuestionFileReaderResult(questionList.ToArray(), importErrors.ToArray());
		}

		private List<ParsedQuestionItem> ReadQuestionText(StreamReader stream)
		{
			var currentQuestionText = new List<ParsedQuestionItem>();

			// Loop until we find a line starting with a valid Question Type identifier, e.g. 'MC:', or 'TF:', or EOF
			ParsedQuestionItem currentLine;
			string currentLineText;
			do
			{
				currentLine = ReadNextLine(stream);
				if (currentLine == null)
				{
					return null;
				}

				// Found new question (ignore any lines before the first question type identifier)
				currentLineText = currentLine.GetCleanText();
				// Lines before a question-type line are reported as unknown input unless they are
				// blank, and then skipped.
				if (!ImportedQuestionFactory.IsValidQuestionTypeIdentifier(currentLineText) && currentLineText.Trim().Length > 0)
				{
					AddError(string.Format(Resources.UnknownInput, currentLine.Text), currentLine);
				}
			}
			while (!ImportedQuestionFactory.IsValidQuestionTypeIdentifier(currentLineText));

			// Read lines of question
			do
			{
				if (!string.IsNullOrEmpty(currentLineText))
				{
					currentQuestionText.Add(currentLine);
				}

				// Read next line
				currentLine = ReadNextLine(stream);
				currentLineText = currentLine != null ? currentLine.GetCleanText() : null;
			}
			while (currentLine != null && !string.IsNullOrWhiteSpace(currentLine.Text));

			return currentQuestionText;
		}

		private ParsedQuestionItem ReadNextLine(StreamReader reader)
		{
			var line = reader.ReadLine();
			if (line == null)
			{
				return null;
			}

			currentLineNumber++;
			// Counts physical lines, 1-based, for error locations.
			return new ParsedQuestionItem(line, currentLineNumber);
		}

		public string ParseErrorLocationString
		{
			get
			{
				return Resources.Line;
			}
		}

		private void AddError(string errorText, ParsedQuestionItem sourceLine)
		{
			importErrors.Add(new QuestionImportError(errorText, sourceLine));
		}

		protected override void DisposeManagedResources()
		{
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
