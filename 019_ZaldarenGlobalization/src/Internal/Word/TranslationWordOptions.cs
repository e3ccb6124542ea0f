/*
 * Collects translatable text units during a project-node traversal, summing their source character
 * counts and repairing repeated ids once traversal ends; also holds Word export option flags and
 * maps an export type to and from a version string. Every Visit call must come before Finish,
 * because Finish reads the list that Visit fills.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using System.Collections.Generic;

namespace Zaldaren.Globalization.Internal.Word;

class TranslationTreePreprocessor : IProjectNodeVisitor<ITranslationNode>
{
    private readonly List<ITranslationTextUnit> nodes = new();

    private long charCount;

    public void OnTraversalStart() {
    }

    public void Visit(ITranslationNode node) {
        // Units marked ISkipValidatingThisTranslationUnit are neither collected nor counted.
        if (node is ITranslationTextUnit tu && tu is not ISkipValidatingThisTranslationUnit) {
            this.nodes.Add(tu);
            this.charCount += tu.SourceText.Length;
        }
    }

    public long Finish() {
        HashSet<Guid> hashset = new();
        foreach (var item in this.nodes.OfType<ITranslationNode>()) {
            // The first unit seen with a given guid keeps it; only later repeats that are
            // repairable get TryRepairingId.
            if (!hashset.Add(item.TranslationNodeGuid) && item is IRepairableTranslationNode repairable) {
                repairable.TryRepairingId();
            }
        }
        return charCount;
    }
}

internal sealed class TranslationWordOptions {
    public bool CopySourceToTarget { get; } = true;

    public bool IncludeSourceColumn { get; set; } = false;

    public bool MakeIdBlack { get; } = true;
}

static class WordExportTypeExtensions
{
    public static string AsVersionString(this WordExportType t) 
        => Instances.ProductInformation.FriendlyVersion + "-" + t.ToString();


    /// <summary>
    /// Reads back what AsVersionString writes by searching the text for any enum name; null, empty
    /// or unmatched text yields LegacyDocx.
    /// </summary>
    public static WordExportType ExtractVersion(string? textBlob)
    {
        if (string.IsNullOrEmpty(textBlob))
        {
            return WordExportType.LegacyDocx;
        }

        var options = "(" + string.Join("|", Enum.GetNames(typeof(WordExportType))) + ")";
        var matches = Regex.Matches(textBlob, options, RegexOptions.IgnoreCase);
        // The last match wins, so a blob naming two export types returns the later one.
        if (matches.Count > 0 && Enum.TryParse(matches[matches.Count - 1].Value, out WordExportType value))
        {
            return value;
        }

        return WordExportType.LegacyDocx;
    }
}
