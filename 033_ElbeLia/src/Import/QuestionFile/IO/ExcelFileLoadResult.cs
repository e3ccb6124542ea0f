/*
 * Outcome of loading an Excel file. Successful is first, so an unset result reads as success.
 */
namespace ElbeLia.Import.QuestionFile.IO;

public enum ExcelFileLoadResult
{
    Successful,
    ExcelNotInstalled,
    MinimumExcelVersionNotFound,
    MinimumVersionForXslxFileNotFound,
    FileNotValid
}
