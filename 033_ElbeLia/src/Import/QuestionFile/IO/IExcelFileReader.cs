/*
 * Disposable Excel reader that loads a file by name, returns a load result and exposes its rows.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.Import.QuestionFile.IO;

public interface IExcelFileReader : IDisposable
{
    public IEnumerable<ExcelRow> Rows { get; }

    public ExcelFileLoadResult LoadFile(string filename);
}
