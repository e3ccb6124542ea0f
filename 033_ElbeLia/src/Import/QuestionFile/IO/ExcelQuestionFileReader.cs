/*
 * Turns the rows of an Excel question sheet into lists of ParsedQuestionItem, one list for each
 * row that keeps at least one cell. ReadAllQuestions loads the file through the injected
 * IExcelFileReader and maps any failed load to a QuestionFileReadFailureReason. It then walks each
 * row's cells left to right, keeping, skipping or stopping at each one by its position among the
 * cells already kept. An IOException while reading becomes ErrorReadingFile, and disposing this
 * reader disposes the injected one too.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElbeLia.Import.QuestionFile.Model;
using Zaldaren;

namespace ElbeLia.Import.QuestionFile.IO
{
	public class ExcelQuestionFileReader : DisposableBase, IQuestionFileReader
	{
		private const string ParseErrorLocationStringId = "Cell";

		/// <summary>
		/// The position, among a row's kept cells, that holds the points; it counts kept cells, not
		/// sheet columns.
		/// </summary>
		private const int PointsColumnIndex = 1;

		private readonly IExcelFileReader excelFileReader;

		public ExcelQuestionFileReader(IExcelFileReader excelFileReader)
		{
			this.excelFileReader = excelFileReader;
		}

		public string ParseErrorLocationString
		{
			get
			{
				return ParseErrorLocationStringId;
			}
		}

		public QuestionFileReaderResult ReadAllQuestions(string fileName)
		{
			try
			{
				var loadFileResult = excelFileReader.LoadFile(fileName);
				if (loadFileResult != ExcelFileLoadResult.Successful)
				{
					return GetFileReaderResultFromLoadFileResult(loadFileResult);
				}

				var rowResults = new List<List<ParsedQuestionItem>>();
				foreach (var row in excelFileReader.Rows)
				{
					var currentRow = new List<ParsedQuestionItem>();
					// Counts only the cells kept so far; a skipped cell does not advance it.
					int currentColumnIndex = 0;
					foreach (var cell in row.Cells)
					{
						var questionItem = new ParsedQuestionItem(cell.Value, cell.Address, cell.ColumnNumber, cell.RowNumber);
						// Ends the row. A cell whose HasComment is true in the first kept position
						// drops the whole row, and an empty cell after the points position cuts
						// the row off there: "MC","10","","A" keeps only "MC","10".
						if (FirstCellHasComment(currentColumnIndex, questionItem) || QuestionOrAnswerIsEmpty(currentColumnIndex, questionItem))
						{
							break;
						}

						// An empty points cell, or any cell whose cleaned text is empty, is
						// skipped without advancing the position: "MC","","10","A" keeps
						// "MC","10","A", with "10" as the points.
						if (!PointsColumnIsEmpty(currentColumnIndex, questionItem) && !string.IsNullOrEmpty(questionItem.GetCleanText()))
						{
							currentRow.Add(questionItem);
							currentColumnIndex++;
						}
					}

					if (currentRow.Any())
					{
						rowResults.Add(currentRow);
					}
				}

				var parsedQuestions = rowResults.ToArray();
				return new QuestionFileReaderResult(parsedQuestions);
			}
			catch (IOException)
			{
				// ExcelFileReader rethrows Excel failures during Open as IOException.
				return new QuestionFileReaderResult(QuestionFileReadFailureReason.ErrorReadingFile);
			}
		}

		private QuestionFileReaderResult GetFileReaderResultFromLoadFileResult(ExcelFileLoadResult loadFileResult)
		{
			switch (loadFileResult)
			{
				case ExcelFileLoadResult.ExcelNotInstalled:
					return new QuestionFileReaderResult(QuestionFileReadFailureReason.ExcelNotInstalled);

				case ExcelFileLoadResult.MinimumExcelVersionNotFound:
					return new QuestionFileReaderResult(QuestionFileReadFailureReason.MinimumExcelVersionNotFound);

				case ExcelFileLoadResult.MinimumVersionForXslxFileNotFound:
					return new QuestionFileReaderResult(QuestionFileReadFailureReason.MinimumVersionForXslxFileNotFound);

				case ExcelFileLoadResult.FileNotValid:
					return new QuestionFileReaderResult(QuestionFileReadFailureReason.FileNotValid);

				default:
					// Successful never reaches here, because ReadAllQuestions calls this only for
					// other results.
					throw new System.ArgumentOutOfRangeException("loadFileResult");
			}
		}

		private bool FirstCellHasComment(int currentColumnIndex, ParsedQuestionItem questionItem)
		{
			return (currentColumnIndex == 0) && questionItem.HasComment();
		}

		private bool QuestionOrAnswerIsEmpty(int currentColumnIndex, ParsedQuestionItem questionItem)
		{
			return (currentColumnIndex > PointsColumnIndex) && string.IsNullOrEmpty(questionItem.Text);
		}

		private bool PointsColumnIsEmpty(int currentColumnIndex, ParsedQuestionItem questionItem)
		{
			return (currentColumnIndex == PointsColumnIndex) && string.IsNullOrEmpty(questionItem.Text);
		}

		protected override void DisposeManagedResources()
		{
			// The injected reader is owned here: disposing this reader disposes it as well.
			if (excelFileReader != null)
			{
				excelFileReader.Dispose();
			}
		}

		protected override void DisposeUnmanagedResources()
		{
			// Do nothing
		}
	}

	/// <summary>
	/// Wraps one row's cells as read; Cells returns the stored list itself.
	/// </summary>
	public class ExcelRow
	{
		private readonly IList<ExcelCell> cellValues;

		public ExcelRow(IList<ExcelCell> cellValues)
		{
			this.cellValues = cellValues;
		}

		public IEnumerable<ExcelCell> Cells
		{
			get
			{
				return cellValues;
			}
		}
	}
}
