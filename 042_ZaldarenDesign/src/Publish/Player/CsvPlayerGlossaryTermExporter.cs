/*
 * Writes glossary terms to a CSV file at a fixed path, with a localized header row and one row per
 * term.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Zaldaren.Design.Properties;
using CsvHelper;
using CsvHelper.Configuration;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class CsvPlayerGlossaryTermExporter : IPlayerGlossaryTermExporter
{
    private readonly string path;

    public CsvPlayerGlossaryTermExporter(string path)
    {
        this.path = path;
    }

    public void Export(IList<PlayerGlossaryTerm> terms)
    {
        // Overwrites any existing file and writes UTF-8, which StreamWriter prefixes with a byte
        // order mark.
        using (var textWriter = new StreamWriter(path, false, Encoding.UTF8))
        {
            // Invariant culture keeps separators and formatting the same whatever the UI language.
            var csvConfiguration = new CsvConfiguration(CultureInfo.InvariantCulture);
            using (var csvWriter = new CsvWriter(textWriter, csvConfiguration))
            {
                csvWriter.Context.RegisterClassMap<PlayerGlossaryTermExportClassMap>();
                csvWriter.WriteRecords(terms);
            }
        }
    }

    private sealed class PlayerGlossaryTermExportClassMap : ClassMap<PlayerGlossaryTerm>
    {
        public PlayerGlossaryTermExportClassMap()
        {
            // Term is column 0 and Definition column 1; the header texts are the localized
            // resources the importer searches for.
            Map(m => m.Term).Index(0).Name(Resources.PlayerGlossaryExportTermHeader);
            Map(m => m.Definition).Index(1).Name(Resources.PlayerGlossaryExportDefinitionHeader);
        }
    }
}
