/*
 * Reads glossary terms from a CSV file and reports the outcome in a PlayerGlossaryImportResult.
 * Import runs ImportFile, which detects the file's encoding once and consumes the first row as a
 * header. It then maps the Term and Definition columns by position and reads every remaining row.
 * Known CSV and file-access failures become status codes instead of exceptions. Only after a
 * successful read are rows missing a term or a definition removed.
 */
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace Zaldaren.Design.Publish.Player;

internal sealed class CsvPlayerGlossaryTermImporter : IPlayerGlossaryTermImporter
{
    private readonly string path;
    private readonly PlayerGlossaryImportResult importResult;

    /// <summary>
    /// Cached encoding detection; checkedFileEncoding separates "not yet checked" from "checked and
    /// nothing found", which both leave this null.
    /// </summary>
    private Encoding detectedFileEncoding;
    private bool checkedFileEncoding;

    public CsvPlayerGlossaryTermImporter(string path)
    {
        this.path = path;
        importResult = new PlayerGlossaryImportResult();
    }

    public PlayerGlossaryImportResult Import()
    {
        ImportFile();

        // On failure ImportedTerms is not filtered, since it may never have been assigned.
        if (importResult.StatusCode == PlayerGlossaryImportStatusCode.Success)
        {
            RemoveInvalidTerms();
        }

        return importResult;
    }

    private void ImportFile()
    {
        try
        {
            using (StreamReader textReader = GetStreamReader())
            {
                CsvConfiguration csvConfiguration = LoadConfiguration();
                using (var csvReader = new CsvReader(textReader, csvConfiguration))
                {
                    ReadAndParseHeader(csvReader);
                    importResult.ImportedTerms = csvReader.GetRecords<PlayerGlossaryTerm>().ToList();
                    // ToList materialises every row before Success is set, so a bad row anywhere
                    // reaches a catch first.
                    importResult.StatusCode = PlayerGlossaryImportStatusCode.Success;
                }
            }
        }
        catch (Exception e) when (e is BadDataException || e is ReaderException)
        {
            // CsvHelper parsing and reading errors; exception types not caught here propagate to
            // the caller.
            importResult.StatusCode = PlayerGlossaryImportStatusCode.BadData;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            // I/O and permission failures while opening or reading the file.
            importResult.StatusCode = PlayerGlossaryImportStatusCode.ImportFailed;
        }
    }

    private static void ReadAndParseHeader(CsvReader csvReader)
    {
        (int termIndex, int definitionIndex)? headerIndices = GetHeaderColumnIndices(csvReader);
        
        var playerGlossaryMapper = new DefaultClassMap<PlayerGlossaryTerm>();
        // Without recognised headers, the layout falls back to Term in column 0 and Definition in
        // column 1, the exporter's order.
        playerGlossaryMapper.Map(t => t.Term).Index(headerIndices?.termIndex ?? 0);
        playerGlossaryMapper.Map(t => t.Definition).Index(headerIndices?.definitionIndex ?? 1);
        // Registered after the header is read but before GetRecords, so it applies to every data
        // row.
        csvReader.Context.RegisterClassMap(playerGlossaryMapper);
    }

    private StreamReader GetStreamReader()
    {
        if (!checkedFileEncoding)
        {
            detectedFileEncoding = CharsetDetector.DetectFileEncoding(path);
            checkedFileEncoding = true;
        }

        // When detection finds nothing, StreamReader falls back to byte order mark detection.
        return detectedFileEncoding == null
            ? new StreamReader(path, true)
            : new StreamReader(path, detectedFileEncoding);
    }

    private static CsvConfiguration LoadConfiguration()
    {
        // Null handlers stop CsvHelper from throwing on short rows and on header names that don't
        // match the properties, because columns are mapped by index.
        return new CsvConfiguration(CultureInfo.InvariantCulture)
        {
            MissingFieldFound = null,
            HeaderValidated = null
        };
    }

    private static (int termIndex, int definitionIndex)? GetHeaderColumnIndices(IReader csvReader)
    {
        csvReader.Read();
        csvReader.ReadHeader();

        List<string> headers = csvReader.HeaderRecord?.ToList();

        if (headers == null || headers.Count == 0)
            return null;

        var termIndex = -1;
        var definitionIndex = -1;

        // The first culture in which both localized headers appear wins; e.g. headers [Notes, term
        // header, definition header] give indices (1, 2). Duplicate columns resolve to their first
        // occurrence.
        foreach (CultureInfo culture in new SupportedCultures())
        {
            var termHeader = headers.FirstOrDefault(column => DoHeadersMatch("PlayerGlossaryExportTermHeader", column, culture));
            if (termHeader == null)
                continue;

            var definitionHeader = headers.FirstOrDefault(column => DoHeadersMatch("PlayerGlossaryExportDefinitionHeader", column, culture));
            if (definitionHeader == null)
                continue;

            termIndex = headers.IndexOf(termHeader);
            definitionIndex = headers.IndexOf(definitionHeader);
            break;
        }

        // Null unless both headers were found in the same culture.
        if (termIndex < 0 || definitionIndex < 0)
            return null;

        return (termIndex, definitionIndex);
    }

    private static bool DoHeadersMatch(string expectedHeaderValueKey, string providedHeaderValue, CultureInfo culture)
    {
        string exportHeaderValue = Properties.Resources.ResourceManager.GetString(expectedHeaderValueKey.Trim(), culture);
        // Culture-aware, case-insensitive comparison against the trimmed column text.
        return string.Compare(exportHeaderValue, providedHeaderValue.Trim(), culture, CompareOptions.IgnoreCase) == 0;
    }

    private void RemoveInvalidTerms()
    {
        importResult.ImportedTerms.RemoveAll(r => string.IsNullOrWhiteSpace(r.Term) || string.IsNullOrWhiteSpace(r.Definition));
    }
}
