/*
 * Maps file extensions to factories that build question file readers. ".txt" gets a
 * TextQuestionFileReader, and ".xls" and ".xlsx" each get an ExcelQuestionFileReader wrapping a
 * new ExcelFileReader. Every GetQuestionFileReader call runs the factory, so each caller gets a
 * fresh reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Import.QuestionFile.IO;
using ElbeLia.Properties;

namespace ElbeLia.Import.QuestionFile
{
    internal static class QuestionFileExtensionMap
    {
        /// <summary>
        /// OrdinalIgnoreCase makes ".XLSX" match ".xlsx". Keys include the leading dot, so "xlsx"
        /// without the dot is not found.
        /// </summary>
        private static readonly Dictionary<string,Func<IQuestionFileReader>> FileReaderMap = new Dictionary<string, Func<IQuestionFileReader>>(StringComparer.OrdinalIgnoreCase)
        {
            {".txt", () => { return new TextQuestionFileReader(); }},
            {".xls", () => { return new ExcelQuestionFileReader(new ExcelFileReader()); }},
            {".xlsx", () => { return new ExcelQuestionFileReader(new ExcelFileReader()); }}
        };
        
        public static string[] GetSupportedExtensions()
        {
            return FileReaderMap.Keys.ToArray();
        }

        public static Boolean IsFileExtensionValid(string fileExtension)
        {
            // Null and empty are rejected here because Dictionary.ContainsKey throws on a null
            // key.
            if (String.IsNullOrEmpty(fileExtension))
            {
                return false;
            }

            return FileReaderMap.ContainsKey(fileExtension);
        }

        public static IQuestionFileReader GetQuestionFileReader(string fileExtension)
        {
            // A null extension makes ContainsKey throw ArgumentNullException. An unmapped
            // extension throws ArgumentOutOfRangeException with the resource message.
            if (!FileReaderMap.ContainsKey(fileExtension))
            {
                throw new ArgumentOutOfRangeException("fileExtension", ElbeLia.Properties.Resources.FileExtensionNotMappedForQuestionImport);
            }

            return FileReaderMap[fileExtension]();
        }
    }
}
