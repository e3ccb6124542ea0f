using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.ClosedCaptions;

/// <summary>
/// Reads a project's captions asset (its WebVTT working file) for publishing: its cues, the file
/// as multi-language, and each cue's text split by style so that the glyphs of every style can be
/// embedded. A file that can't be read is reported and gives no cues.
/// </summary>
public sealed class ClosedCaptionsAssetParser : IDisposable
{
    private static readonly Regex StyleTag = new(@"</?([bi])(?:\s[^>]*)?>", RegexOptions.IgnoreCase);
    private static readonly Regex OtherTag = new(@"<[^>]+>");

    private readonly IErrorReporter errorReporter;
    private readonly IStreamReaderFactory streamReaderFactory;
    private readonly IAsset closedCaptionsAsset;

    public ClosedCaptionsAssetParser(IErrorReporter errorReporter, IStreamReaderFactory streamReaderFactory, IAsset closedCaptionsAsset)
    {
        this.errorReporter = errorReporter;
        this.streamReaderFactory = streamReaderFactory;
        this.closedCaptionsAsset = closedCaptionsAsset;
    }

    public IEnumerable<ParsedCaption> ParseCaptions()
    {
        try
        {
            return new ClosedCaptionsFileParser(streamReaderFactory, ClosedCaptionsFormats.WebVtt.CreateTimeCodesParser(), Encoding.UTF8)
                .ParseClosedCaptionsFile(closedCaptionsAsset.WorkingFilename).ParsedCaptions;
        }
        catch (Exception exception) when (exception is ClosedCaptionsParseException or System.IO.IOException)
        {
            errorReporter?.SendSilentlyAsync(exception);
            return [];
        }
    }

    /// <summary>
    /// The asset read as multi-language; a single-language file's captions are the project's primary
    /// language.
    /// </summary>
    public MultiLanguageClosedCaptionsFile CreateMultiLanguageClosedCaptionsFile() =>
        new(closedCaptionsAsset.WorkingFilename, ProjectProvider.Current.Languages.PrimaryLanguage);

    /// <summary>
    /// Each cue's text in the language, split into its regular, bold, italic and bold italic runs
    /// (WebVTT's &lt;b&gt; and &lt;i&gt;; other tags are dropped). A style without text is left out.
    /// </summary>
    public IEnumerable<ClosedCaptionsCueTextFormats> ParseCaptionCues(ILanguage language) =>
        ParseCaptions()
            .Select(parsed => parsed.Caption.GetTextForLanguage(language))
            .Where(text => !string.IsNullOrEmpty(text))
            .Select(text => new ClosedCaptionsCueTextFormats(SplitByStyle(text)));

    private static IDictionary<ClosedCaptionsTextFormat, string> SplitByStyle(string text)
    {
        var runs = new Dictionary<ClosedCaptionsTextFormat, StringBuilder>();
        bool bold = false, italic = false;
        var position = 0;
        foreach (Match tag in StyleTag.Matches(text))
        {
            Append(runs, Format(bold, italic), text.Substring(position, tag.Index - position));
            var opening = !tag.Value.StartsWith("</", StringComparison.Ordinal);
            if (char.ToLowerInvariant(tag.Groups[1].Value[0]) == 'b')
            {
                bold = opening;
            }
            else
            {
                italic = opening;
            }
            position = tag.Index + tag.Length;
        }
        Append(runs, Format(bold, italic), text.Substring(position));
        return runs.Where(run => run.Value.Length > 0).ToDictionary(run => run.Key, run => run.Value.ToString());
    }

    private static void Append(Dictionary<ClosedCaptionsTextFormat, StringBuilder> runs, ClosedCaptionsTextFormat format, string text)
    {
        text = OtherTag.Replace(text, string.Empty);
        if (text.Length == 0)
        {
            return;
        }
        if (!runs.TryGetValue(format, out var run))
        {
            runs[format] = run = new StringBuilder();
        }
        run.Append(text);
    }

    private static ClosedCaptionsTextFormat Format(bool bold, bool italic) =>
        bold && italic ? ClosedCaptionsTextFormat.BoldItalic
        : bold ? ClosedCaptionsTextFormat.Bold
        : italic ? ClosedCaptionsTextFormat.Italic
        : ClosedCaptionsTextFormat.Regular;

    public void Dispose()
    {
    }
}
