/*
 * Finds the interaction tabs recorded in a presentation's tags and reads each tab's file, tab name
 * and title. FromPresentation scans the tag names for the interaction-id pattern, and for each
 * match the constructor looks up sibling tags keyed by the same suffix.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using ElbeLia.Import.PowerPoint.OpenXml;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Studio;

internal record PlayerTabImport
{
    public static IEnumerable<PlayerTabImport> FromPresentation(PresentationImport presentationImport)
    {
        var tags = new Tags(presentationImport);

        if (tags.ValuesByName == null)
        {
            yield break;
        }

        // Case-insensitive and unanchored: for a tag named ENGAGE_INTERACTION_ID_ABC the group
        // captures "ABC", which the constructor appends to the FILENAME, TABNAME and TITLE tag
        // names.
        var tagNameRegex = new Regex(@"ENGAGE_INTERACTION_ID_(\S+)", RegexOptions.IgnoreCase);

        foreach (string tagName in tags.ValuesByName.Keys)
        {
            var tagNameMatch = tagNameRegex.Match(tagName);
            if (tagNameMatch.Success && tagNameMatch.Groups.Count == 2)
            {
                string tabId = tagNameMatch.Groups[1].Captures[0].ToString();
                yield return new PlayerTabImport(tags, tabId);
            }
        }
    }

    public PlayerTabImport(Tags tags, string id)
    {
        Id = id;
        FilePathAndName = tags.String($"ENGAGE_INTERACTION_FILENAME_{id}");
        TabName = tags.String($"ENGAGE_INTERACTION_TABNAME_{id}");
        Title = tags.String($"ENGAGE_INTERACTION_TITLE_{id}");
        // The extension decides between quiz and interaction regardless of case (".QUIZ" is a
        // quiz); any other extension throws and ends the enumeration at that tab.
        IsQuiz = Path.GetExtension(FilePathAndName).ToLowerInvariant() switch
        {
            ".quiz" => true,
            ".intr" => false,
            _ => throw new Exception("Unexpected file extension"),
        };
    }

    public string Id { get; }
    public string FilePathAndName { get; }
    public string TabName { get; }
    public string Title { get; }
    public bool IsQuiz { get; }
}
