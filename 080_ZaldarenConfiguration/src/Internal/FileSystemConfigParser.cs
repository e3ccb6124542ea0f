/*
 * Reads and writes a key-value text file separated by whitespace, under the Zaldaren folder in
 * local application data, named by the subclass and the channel. Values are parsed into a
 * case-insensitive dictionary in the constructor and again after every write, so reads never touch
 * the disk. Each write rewrites the whole file and keeps comment lines and lines it cannot parse
 * as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.IO;
using JetBrains.Annotations;

namespace Zaldaren.Configuration.Internal;

internal abstract class FileSystemConfigParser
{
    protected const string ZaldarenDirectoryName = "Zaldaren";
    protected const string CommentIndicator = "#";
    protected const string Return = "\r";
    protected const string LineFeed = "\n";
    protected const string ReturnLineFeed = "\r\n";

    protected readonly IFileSystem fileSystem;
    protected readonly ISubscriptionChannelInformation subscriptionChannelInformation;
    protected readonly Dictionary<string, string> configValues = new(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Parsing runs here before any derived constructor body, so FileName must not depend on state
    /// set by the derived instance.
    /// </summary>
    protected FileSystemConfigParser(IFileSystem fileSystem, ISubscriptionChannelInformation subscriptionChannelInformation)
    {
        this.subscriptionChannelInformation = subscriptionChannelInformation;
        this.fileSystem = fileSystem;

        ParseValuesFromFile();
    }

    protected abstract string FileName { get; }

    protected string ConfigFilePath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ZaldarenDirectoryName,
            subscriptionChannelInformation.AppendChannelIdIfSet(FileName));

    /// <summary>
    /// A missing key gives null.
    /// </summary>
    protected string GetValueCore(string key) => configValues.TryGetValue(key, out var value) ? value : null;

    protected void SetValueCore(string key, string value)
    {
        var fileLines = GetConfigFileLines();
        var foundMatch = false;

        // Every non-comment line whose first token equals the key, ignoring case, is replaced by
        // the key and value, or dropped when the value is blank. Other lines pass through
        // unchanged.
        var modifiedLines =
            fileLines.Select(fileLine => {
                         if (fileLine.StartsWith(CommentIndicator, StringComparison.Ordinal))
                         {
                             return fileLine;
                         }

                         var split = SplitByWhitespace(fileLine, StringSplitOptions.RemoveEmptyEntries);
                         if (split.Length < 2)
                         {
                             return fileLine;
                         }

                         var lineKey = split[0];
                         if (!lineKey.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                         {
                             return fileLine;
                         }

                         foundMatch = true;
                         // For key A and value x, the line "a old" becomes "A x", written with the
                         // caller's casing.
                         return string.IsNullOrWhiteSpace(value) ? null : key + " " + value;
                     })
                     .Where(line => line != null)
                     .ToList();

        // A null value with no existing line leaves the lines unchanged.
        if (!foundMatch && value != null)
        {
            modifiedLines.Add(key + " " + value);
        }

        SetConfigFileLines(modifiedLines);

        // Parsed again from disk so that the dictionary matches what was written.
        ParseValuesFromFile();
    }

    private void ParseValuesFromFile()
    {
        configValues.Clear();

        foreach (var line in GetConfigFileLines())
        {
            if (line.StartsWith(CommentIndicator, StringComparison.Ordinal))
            {
                continue;
            }

            var split = SplitByWhitespace(line, StringSplitOptions.RemoveEmptyEntries);
            // Only the second token is used, so values that contain whitespace are truncated. A
            // duplicate key keeps the last value.
            if (split.Length < 2 || string.IsNullOrWhiteSpace(split[1]))
            {
                continue;
            }

            configValues[split[0]] = split[1];
        }
    }

    private IEnumerable<string> GetConfigFileLines()
    {
        // A missing file reads as having no lines.
        if (!fileSystem.FileExists(ConfigFilePath))
        {
            return Enumerable.Empty<string>();
        }

        // Blank lines are dropped, and "\r\n" is listed first so it counts as one line break.
        return SplitIntoLines(fileSystem.FileReadAllText(ConfigFilePath), StringSplitOptions.RemoveEmptyEntries);
    }

    private void SetConfigFileLines(IList<string> lines)
    {
        // An empty list first writes an empty file, which is then deleted.
        fileSystem.FileWriteAllText(ConfigFilePath, string.Join(Environment.NewLine, lines));

        if (!lines.Any())
        {
            fileSystem.FileDelete(ConfigFilePath);
        }
    }

    private static IEnumerable<string> SplitIntoLines(string text, StringSplitOptions splitOptions = StringSplitOptions.None) => text.Split([ReturnLineFeed, Return, LineFeed], splitOptions);

    /// <summary>
    /// An empty separator array makes string.Split break on any whitespace character, so tabs and
    /// runs of spaces both separate tokens.
    /// </summary>
    private static string[] SplitByWhitespace(string value, StringSplitOptions stringSplitOptions) => value.Split(new char[0], stringSplitOptions);
}
