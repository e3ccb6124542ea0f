/*
 * Reads the first worksheet of an .xls or .xlsx file by driving an installed Excel through
 * late-bound COM calls. LoadFile checks the extension, starts a hidden Excel instance and checks
 * its version, and remembers the file name only when every check passes. Rows then opens the
 * workbook and yields one ExcelRow per row of the used-range size, each cell carrying its
 * displayed text and address. Every COM object touched is wrapped in AutoReleaseComObject so it is
 * released on disposal, and the application and workbook wrappers stay in fields until the next
 * LoadFile or Dispose clears them through CleanupResources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Zaldaren.Translation;
using Zaldaren;

namespace ElbeLia.Import.QuestionFile.IO
{
	public class ExcelFileReader : DisposableBase, IExcelFileReader
	{
		private const string USEnglishLocaleId = "en-US";
		/// <summary>
		/// Passed to every InvokeMember call, so late-bound arguments and results are converted
		/// under en-US whatever the user's culture is.
		/// </summary>
		private readonly CultureInfo enUsCultureInfo = CultureInfoFactory.GetCultureInfo(USEnglishLocaleId, true);

		private const string Excel2007FileExtension = ".xlsx";
		private const string ExcelFileExtension = ".xls";

		/// <summary>
		/// LoadFile compares the parsed Version against these two: a reported "11.0" passes
		/// MinVersionNumber (10) but is below this cutoff, so an .xlsx file is refused while an
		/// .xls file loads.
		/// </summary>
		private const int MinVersionNumberForXlsxCutoff = 12;
		private const int MinVersionNumber = 10;

		/// <summary>
		/// Set by LoadFile and cleared by CleanupResources; loadedFileName is set only after every
		/// check passes, and Rows needs both.
		/// </summary>
		AutoReleaseComObject excelApplicationInstance;
		AutoReleaseComObject workbookInstance;
		string loadedFileName;

		/// <summary>
		/// Each read of this property opens the workbook in Excel, while the rows themselves are
		/// read lazily as the returned sequence is enumerated.
		/// </summary>
		public IEnumerable<ExcelRow> Rows
		{
			get
			{
				if (excelApplicationInstance == null || string.IsNullOrEmpty(loadedFileName))
				{
					throw new InvalidOperationException("File must be loaded using 'LoadFile' before fetching rows.");
				}

				return GetRows();
			}
		}

		public ExcelFileLoadResult LoadFile(string filename)
		{
			// Null when no Excel COM class is registered; this is reported before the file name is
			// even checked.
			var excelType = Type.GetTypeFromProgID("Excel.Application");
			if (excelType == null)
			{
				return ExcelFileLoadResult.ExcelNotInstalled;
			}

			var fileExt = Path.GetExtension(filename);
			if (string.IsNullOrEmpty(fileExt) || !FileNameExtensionIsValid(fileExt))
			{
				return ExcelFileLoadResult.FileNotValid;
			}

			// Runs only after the extension checks, so a rejected file name leaves an earlier load
			// in place, while a valid one closes the previous workbook and releases the previous
			// Excel before a new one starts.
			CleanupResources();

			excelApplicationInstance =  new AutoReleaseComObject(Activator.CreateInstance(excelType));
			// Sets Visible to false through late binding so the started Excel stays hidden.
			excelApplicationInstance.ComObject.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, excelApplicationInstance.ComObject, new object[] { false }, enUsCultureInfo);

			string versionString = GetPropertyValue(excelApplicationInstance.ComObject, "Version").ToString();
			// Version comes back as a string such as "16.0"; the invariant culture keeps the dot
			// as the decimal separator whatever the user's settings.
			float versionNumber = float.Parse(versionString, CultureInfo.InvariantCulture);

			// On this and the next failure the new Excel instance stays in
			// excelApplicationInstance until the next LoadFile or Dispose, but loadedFileName
			// stays null, so Rows still throws.
			if (versionNumber < MinVersionNumber)
			{
				return ExcelFileLoadResult.MinimumExcelVersionNotFound;
			}

			if (fileExt.Equals(Excel2007FileExtension, StringComparison.OrdinalIgnoreCase) && versionNumber < MinVersionNumberForXlsxCutoff)
			{
				return ExcelFileLoadResult.MinimumVersionForXslxFileNotFound;
			}

			// Success
			loadedFileName = filename;
			return ExcelFileLoadResult.Successful;
		}

		private bool FileNameExtensionIsValid(string filenameExtension)
		{
			return filenameExtension.Equals(ExcelFileExtension, StringComparison.OrdinalIgnoreCase) ||
				filenameExtension.Equals(Excel2007FileExtension, StringComparison.OrdinalIgnoreCase);
		}

		private IEnumerable<ExcelRow> GetRows()
		{
			try
			{
				// The Workbooks collection is released as soon as Open returns; the opened
				// workbook is kept in workbookInstance so CleanupResources can close it later.
				using (var workbooks = new AutoReleaseComObject(GetPropertyValue(excelApplicationInstance.ComObject, "Workbooks")))
				{
					workbookInstance = new AutoReleaseComObject(InvokeMethod(workbooks.ComObject, "Open", loadedFileName));

					return ReadWorksheet();
				}
			}
			catch (TargetInvocationException ex)
			{
				// Failures raised by Excel during Open reach reflection as
				// TargetInvocationException; they are rethrown as IOException, which
				// ExcelQuestionFileReader maps to ErrorReadingFile.
				throw new IOException(string.Format("Error reading from file: {0}", loadedFileName), ex);
			}
		}

		private IEnumerable<ExcelRow> ReadWorksheet()
		{
			using (var worksheets = new AutoReleaseComObject(GetPropertyValue(workbookInstance.ComObject, "WorkSheets")))
			{
				// Item(1) is the first worksheet, since Excel collections are 1-based; no other
				// sheet is read.
				using (var worksheet = new AutoReleaseComObject(GetPropertyValue(worksheets.ComObject, "Item", 1)))
				{
					// The loops read cells 1..rowCount by 1..columnCount, so every yielded row has
					// exactly columnCount cells, empty ones included.
					var rowAndColumnCount = GetRowAndColumnCount(worksheet);
					int rowCount = rowAndColumnCount.Item1;
					int columnCount = rowAndColumnCount.Item2;


					using (var worksheetCells = new AutoReleaseComObject(GetPropertyValue(worksheet.ComObject, "Cells")))
					{
						// NOTE: Excel usage start at index 1, NOT 0
						for (int rowIndex = 1; rowIndex <= rowCount; rowIndex++)
						{
							var rowValues = new List<ExcelCell>();
							for (int columnIndex = 1; columnIndex <= columnCount; columnIndex++)
							{
								ExcelCell cellValue = GetCell(columnIndex, rowIndex, worksheetCells.ComObject);
								rowValues.Add(cellValue);
							}

							yield return new ExcelRow(rowValues);
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the column before the row, but calls Excel's Cells.Item with the row first.
		/// </summary>
		private ExcelCell GetCell(int columnIndex, int rowIndex, object worksheetCells)
		{
			// NOTE: Excel usage start at index 1, NOT 0
			using (var cell = new AutoReleaseComObject(GetPropertyValue(worksheetCells, "Item", rowIndex, columnIndex)))
			{
				object value = null;
				// Text is the cell's displayed, formatted text rather than its underlying value; a
				// null result becomes an empty string below.
				value = GetPropertyValue(cell.ComObject, "Text");
				string cellAddress = Convert.ToString(GetPropertyValue(cell.ComObject, "Address"));
				// Address comes back absolute, e.g. "$B$3", and is stored as "B3".
				cellAddress = cellAddress.Replace("$", string.Empty);
				return new ExcelCell(value == null ? string.Empty : value.ToString(), cellAddress, columnIndex, rowIndex);
			}
		}

		private Tuple<int, int> GetRowAndColumnCount(AutoReleaseComObject worksheet)
		{
			using (var usedRange = new AutoReleaseComObject(GetPropertyValue(worksheet.ComObject, "UsedRange")))
			{
				using (var rows = new AutoReleaseComObject(GetPropertyValue(usedRange.ComObject, "Rows")))
				{
					using (var columns = new AutoReleaseComObject(GetPropertyValue(usedRange.ComObject, "Columns")))
					{
						// Both counts come from UsedRange, so a used range of 5 rows by 3 columns
						// gives (5, 3).
						int rowCount = (int)GetPropertyValue(rows.ComObject, "Count");
						int columnCount = (int)GetPropertyValue(columns.ComObject, "Count");
						return new Tuple<int, int>(rowCount, columnCount);
					}
				}
			}
		}

		private void CleanupResources()
		{
			if (workbookInstance != null)
			{
				// Close is sent to Excel before the wrapper drops its reference to the workbook.
				InvokeMethod(workbookInstance.ComObject, "Close");
				workbookInstance.Dispose();
				workbookInstance = null;
			}

			if (excelApplicationInstance != null)
			{
				excelApplicationInstance.Dispose();
				excelApplicationInstance = null;
			}

			// With the name cleared, Rows throws until another LoadFile succeeds.
			loadedFileName = null;
		}

		private object GetPropertyValue(object parent, string propertyName, params object[] parameters)
		{
			return parent.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, parent, parameters, enUsCultureInfo);
		}

		private object InvokeMethod(object parent, string methodName, params object[] parameters)
		{
			return parent.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, parent, parameters, enUsCultureInfo);
		}

		/// <summary>
		/// Holds one COM object and releases it on Dispose; after Disarm, Dispose leaves the object
		/// untouched.
		/// </summary>
		sealed class AutoReleaseComObject : IDisposable
		{
			private object m_comObject;
			private bool m_disposed;
			private bool m_armed = true;

			public AutoReleaseComObject(object comObject)
			{
				m_comObject = comObject;
			}

			public object ComObject { get { return m_comObject; } }

			public void Disarm()
			{
				m_armed = false;
			}

			public void Dispose()
			{
				Dispose(true);
			}

			private void Dispose(bool disposing)
			{
				// Guarded so that a second Dispose does nothing.
				if (!m_disposed)
				{
					if (m_armed)
					{
						// decrement the reference count on the COM object
						int refs;
						// ReleaseComObject returns the wrapper's remaining reference count, so
						// looping until zero drops every reference this wrapper holds, not just
						// one.
						do { refs = Marshal.ReleaseComObject(m_comObject); }
						while (refs > 0);

						m_comObject = null;
					}

					m_disposed = true;
				}
			}
		}

		/// <summary>
		/// Closes the workbook and releases the Excel wrappers; ExcelQuestionFileReader sets this
		/// off when it disposes its reader.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			CleanupResources();
		}

		protected override void DisposeUnmanagedResources()
		{
			// Do nothing
		}
	}
}
