/*
 * Holds one caption's text per culture as WPF paragraphs built from formatted caption runs, and
 * turns them back into caption HTML. The Paragraph property picks the display culture's entry,
 * else copies the primary or invariant entry and stores the copy under the display culture. After
 * BindToEditor, the editor's document is kept showing exactly that paragraph and layout commands
 * are disabled. Editor text changes pass through OnTextChanged, which drops or promotes copied
 * entries and raises Changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren.ClosedCaptions;
using static Zaldaren.Configuration.Instances;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public sealed class ClosedCaptionDocument
{
    private readonly Dispatcher dispatcher;
    /// <summary>
    /// Per-culture run text taken before HTML decoding; PlainText reads it only while no editor is
    /// bound, and BindToEditor clears it.
    /// </summary>
    private readonly Dictionary<string, string> initialPlainText = [];
    /// <summary>
    /// Cloned is true for entries that Paragraph copied from another culture; OnTextChanged uses it
    /// to drop or keep them.
    /// </summary>
    private readonly Dictionary<string, (Paragraph Content, bool Cloned)> paragraphs = [];
    private IClosedCaptionDocumentEditor? documentEditor;

    public ClosedCaptionDocument(
        IDictionary<string, IEnumerable<ClosedCaptionFormattedTextRun>> textRuns,
        Dispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
        foreach (KeyValuePair<string, IEnumerable<ClosedCaptionFormattedTextRun>> item in textRuns)
        {
            paragraphs[item.Key] = (CreateParagraph(item.Key, item.Value), false);
        }
    }

    public event EventHandler? Changed;

    /// <summary>
    /// Both names fall back to the invariant culture's name when the editor or its language is
    /// unset.
    /// </summary>
    private static string PrimaryCulture => MainWindow.Editor?.PrimaryLanguage?.Name ?? CultureInfo.InvariantCulture.Name;

    private static string DisplayCulture => MainWindow.Editor?.DisplayLanguage?.Name ?? CultureInfo.InvariantCulture.Name;

    public Paragraph Paragraph
    {
        get
        {
            // Copies only runs and line breaks and stores the copy, so later reads return the same
            // object the editor edits.
            Paragraph CloneParagraph(Paragraph p)
            {
                var clonedParagraph = new Paragraph { TextAlignment = TextAlignment.Center };
                clonedParagraph.Inlines.AddRange(p.Inlines.Where(RunOrLineBreak).Select(CloneInline).ToList());
                paragraphs[DisplayCulture] = (clonedParagraph, true);
                return clonedParagraph;
            }

            // Lookup order: display, primary, invariant; e.g. display "fr-FR" missing and primary
            // "en-US" present gives a copy of en-US stored as fr-FR with Cloned true.
            if (paragraphs.TryGetValue(DisplayCulture, out (Paragraph Content, bool Cloned) displayParagraph))
            {
                return displayParagraph.Content;
            }

            if (paragraphs.TryGetValue(PrimaryCulture, out (Paragraph Content, bool Cloned) primaryParagraph))
            {
                return CloneParagraph(primaryParagraph.Content);
            }

            if (paragraphs.TryGetValue(CultureInfo.InvariantCulture.Name, out (Paragraph Content, bool Cloned) invariantParagraph))
            {
                return CloneParagraph(invariantParagraph.Content);
            }

            // Nothing is stored here, so each call returns a different empty paragraph.
            return new Paragraph { TextAlignment = TextAlignment.Center };
        }
    }

    public string PlainText => GetPlainText();

    /// <summary>
    /// Both HTML properties read the inlines on the dispatcher's thread, which owns these WPF
    /// objects.
    /// </summary>
    public string Html => dispatcher.Invoke(GetHtml);

    public Dictionary<string, string> LocalizedHtml => dispatcher.Invoke(GetLocalizedHtml);

    public bool HasText => !string.IsNullOrWhiteSpace(PlainText);

    internal bool Loading { get; set; }

    private Paragraph CreateParagraph(
        string culture,
        IEnumerable<ClosedCaptionFormattedTextRun> textRuns)
    {
        var paragraph = new Paragraph { TextAlignment = TextAlignment.Center };
        System.Text.StringBuilder? paragraphText = new();
        foreach (ClosedCaptionFormattedTextRun captionInline in textRuns)
        {
            // Tags are matched by HTML tag name; only bold, italic and underline set run
            // properties, other tags are ignored.
            var run = new Run(ClosedCaptionsHtmlEncoder.HtmlDecode(captionInline.Text));
            if (captionInline.FormattingTags.Any(tag => tag.HtmlTagName == ClosedCaptionTextFormattingTag.Bold.HtmlTagName))
            {
                run.FontWeight = FontWeights.Bold;
            }

            if (captionInline.FormattingTags.Any(tag => tag.HtmlTagName == ClosedCaptionTextFormattingTag.Italic.HtmlTagName))
            {
                run.FontStyle = FontStyles.Italic;
            }

            if (captionInline.FormattingTags.Any(tag => tag.HtmlTagName == ClosedCaptionTextFormattingTag.Underline.HtmlTagName))
            {
                run.TextDecorations = TextDecorations.Underline;
            }

            paragraph.Inlines.Add(run);
            paragraphText.Append(captionInline.Text);
        }

        initialPlainText[culture] = paragraphText.ToString();
        return paragraph;
    }

    public List<Inline> CloneContent(string culture)
    {
        // An unknown culture falls back to Paragraph, which may create and store a copy; the
        // returned inlines are fresh copies with no parent.
        return paragraphs.TryGetValue(culture, out (Paragraph Content, bool Cloned) paragraph)
            ? paragraph.Content.Inlines.Where(RunOrLineBreak).Select(CloneInline).ToList()
            : Paragraph.Inlines.Where(RunOrLineBreak).Select(CloneInline).ToList();
    }

    public Dictionary<string, List<Inline>> CloneAllContent()
    {
        return paragraphs.ToDictionary(p => p.Key, p => p.Value.Content.Inlines.Where(RunOrLineBreak).Select(CloneInline).ToList());
    }

    /// <summary>
    /// Whole inlines ending at or before the pointer go left, those starting after it go right, and
    /// a straddling run is cut into two copies. A null pointer or one from another document puts
    /// everything left.
    /// </summary>
    public void Split(TextPointer? pointer, out List<Inline> left, out List<Inline> right)
    {
        left = [];
        right = [];
        foreach (Inline originalInline in Paragraph.Inlines.Where(RunOrLineBreak))
        {
            TextPointer start = originalInline.ContentStart;
            TextPointer end = originalInline.ContentEnd;

            if (pointer is null || !end.IsInSameDocument(pointer) || end.CompareTo(pointer) <= 0)
            {
                left.Add(originalInline);
            }
            else if (start.CompareTo(pointer) > 0)
            {
                right.Add(originalInline);
            }
            else
            {
                var originalRun = (Run)originalInline;
                // Offset is the text length from run start to pointer; e.g. "Hello" with the
                // pointer after "He" gives 2, so left gets "He" and right "llo".
                int splitIndex = new TextRange(originalRun.ContentStart, pointer).Text.Length;
                Run leftRun = CloneRun(originalRun);
                leftRun.Text = originalRun.Text[..splitIndex];

                Run rightRun = CloneRun(originalRun);
                rightRun.Text = originalRun.Text[splitIndex..];

                left.Add(leftRun);
                right.Add(rightRun);
            }
        }
    }

    private static Run CloneRun(Run run) => new(run.Text)
                                                {
                                                        FontWeight = run.FontWeight,
                                                        FontStyle = run.FontStyle,
                                                        TextDecorations = run.TextDecorations
                                                };

    /// <summary>
    /// Only tests whether each side is exactly the underline collection; other decorations count
    /// the same as none.
    /// </summary>
    private static bool AreTextDecorationsEqual(IEnumerable? decorations1, IEnumerable? decorations2)
    {
        return Equals(decorations1, TextDecorations.Underline) == Equals(decorations2, TextDecorations.Underline);
    }

    /// <summary>
    /// Line breaks and other non-runs never compare equal; two empty runs match whatever their
    /// formatting.
    /// </summary>
    public static bool AreEqual(Inline inline1, Inline inline2)
    {
        if (inline1 is not Run run1 || inline2 is not Run run2)
        {
            return false;
        }

        if (run1.Text == string.Empty && run2.Text == string.Empty)
        {
            return true;
        }

        return run1.Text == run2.Text
               && run1.FontWeight == run2.FontWeight
               && run1.FontStyle == run2.FontStyle
               && AreTextDecorationsEqual(run1.TextDecorations, run2.TextDecorations);
    }

    /// <summary>
    /// Seed text is discarded because PlainText now reads the editor; the paragraph is placed in
    /// the editor before the handler is attached.
    /// </summary>
    public void BindToEditor(IClosedCaptionDocumentEditor editor)
    {
        documentEditor = editor;
        initialPlainText.Clear();
        EnsureDocumentEditorBlocks();
        SetupIgnoredCommandBindings();
        documentEditor.TextChanged += (_, _) => OnTextChanged();
    }

    public void InsertText(string text)
    {
        if (documentEditor is not null)
        {
            // Selected text is deleted, then the blocks are re-checked before inserting at the
            // caret.
            documentEditor.Selection.Text = string.Empty;
            EnsureDocumentEditorBlocks();
            documentEditor.CaretPosition.InsertTextInRun(text);
        }
        else
        {
            Paragraph.ContentEnd.InsertTextInRun(text);
        }
    }

    /// <summary>
    /// Inlines are added as given, so they must not belong to another paragraph, such as copies
    /// from CloneContent.
    /// </summary>
    public void Set(List<Inline> text)
    {
        EnsureDocumentEditorBlocks();
        Paragraph.Inlines.Clear();
        Paragraph.Inlines.AddRange(text);
        if (documentEditor is not null)
        {
            documentEditor.CaretPosition = documentEditor.ContentEnd;
        }

        OnTextChanged();
    }

    public void Append(string text)
    {
        EnsureDocumentEditorBlocks();
        List<Run> runs = Paragraph.Inlines.OfType<Run>().ToList();

        if (!runs.Any())
        {
            Paragraph.Inlines.Add(new Run(text));
        }
        else
        {
            // This currently only appends text to the last run in the paragraph.
            runs.Last().Text += text;
        }

        if (documentEditor is not null)
        {
            documentEditor.CaretPosition = documentEditor.ContentEnd;
        }
        else if (initialPlainText.TryGetValue(DisplayCulture, out string? displayTextValue))
        {
            initialPlainText[DisplayCulture] = displayTextValue + text;
        }

        OnTextChanged();
    }

    /// <summary>
    /// We need to prevent a lot of text formatting that messes up the formatted text runs.
    /// </summary>
    private void SetupIgnoredCommandBindings()
    {
        // Clearing first keeps repeated binding from stacking entries; each listed command then
        // reports as not executable and its events are marked handled.
        documentEditor!.CommandBindings.Clear();
        IgnoreCommand(EditingCommands.AlignRight);
        IgnoreCommand(EditingCommands.AlignCenter);
        IgnoreCommand(EditingCommands.AlignLeft);
        IgnoreCommand(EditingCommands.AlignJustify);
        IgnoreCommand(EditingCommands.ToggleBullets);
        IgnoreCommand(EditingCommands.ToggleNumbering);
        IgnoreCommand(EditingCommands.ToggleInsert);
        IgnoreCommand(EditingCommands.ToggleSubscript);
        IgnoreCommand(EditingCommands.ToggleSuperscript);
        IgnoreCommand(EditingCommands.DecreaseFontSize);
        IgnoreCommand(EditingCommands.IncreaseFontSize);
        IgnoreCommand(EditingCommands.IncreaseIndentation);
        IgnoreCommand(EditingCommands.DecreaseIndentation);
    }

    private void IgnoreCommand(ICommand command)
    {
        documentEditor!.CommandBindings.Add(
                new CommandBinding(command, IgnoreCommandExecution, IgnoredCommandCanExecute));
    }

    /// <summary>
    /// Some of the formatting configured from the UI can cause the text box to get into an inconsistent state.  This
    /// causes issues with setting the focus the owning editor which results in ctrl+c and ctrl+v not working (hence the
    /// whole app being unusable.
    /// </summary>
    internal void EnsureDocumentEditorBlocks()
    {
        if (documentEditor is null)
        {
            return;
        }

        // Skips when the editor already holds exactly the current paragraph; reading Paragraph
        // here may itself store a copy.
        if (documentEditor.Blocks.Count == 1 && Equals(documentEditor.Blocks.First(), Paragraph))
        {
            return;
        }

        // Loading makes OnTextChanged skip culture bookkeeping for a TextChanged raised by this
        // swap; finally clears it even if the swap throws.
        Loading = true;
        try
        {
            documentEditor.Blocks.Clear();
            documentEditor.Blocks.Add(Paragraph);
        }
        finally
        {
            Loading = false;
        }
    }

    private string GetPlainText()
    {
        // The editor's text wins; otherwise the display culture's seed text, then the primary's,
        // else empty.
        string? documentText = documentEditor?.DocumentContents;

        if (documentText is null
            && (initialPlainText.TryGetValue(DisplayCulture, out string? text)
                || initialPlainText.TryGetValue(PrimaryCulture, out text)))
        {
            documentText = text;
        }

        return documentText ?? string.Empty;
    }

    private string GetHtml()
    {
        return GetHtml(Paragraph);
    }

    internal string GetHtml(Paragraph paragraph)
    {
        // Only runs and line breaks are converted; CleanedUpText gives the final HTML.
        return new ClosedCaptionFormattedText(
                paragraph
                        .Inlines.Where(RunOrLineBreak)
                        .Select(ConvertInlineToCaptionTextRun)
                        .ToList())
                .CleanedUpText;
    }

    private Dictionary<string, string> GetLocalizedHtml()
    {
        // Converts every stored culture, copied entries included.
        return paragraphs.ToDictionary(
                p => p.Key,
                p => new ClosedCaptionFormattedText(
                                p.Value.Content.Inlines.Where(RunOrLineBreak)
                                 .Select(ConvertInlineToCaptionTextRun)
                                 .ToList())
                        .CleanedUpText);
    }

    private static ClosedCaptionFormattedTextRun ConvertInlineToCaptionTextRun(Inline inline)
    {
        if (inline is Run run)
        {
            // Encoding mirrors the HtmlDecode in CreateParagraph; underline is set only when the
            // decorations are exactly TextDecorations.Underline.
            var formattedText = new ClosedCaptionFormattedTextRun(ClosedCaptionsHtmlEncoder.HtmlEncode(run.Text));
            if (run.FontWeight == FontWeights.Bold)
            {
                formattedText.SetFormattingTag(ClosedCaptionTextFormattingTag.Bold);
            }

            if (run.FontStyle == FontStyles.Italic)
            {
                formattedText.SetFormattingTag(ClosedCaptionTextFormattingTag.Italic);
            }

            if (Equals(run.TextDecorations, TextDecorations.Underline))
            {
                formattedText.SetFormattingTag(ClosedCaptionTextFormattingTag.Underline);
            }

            return formattedText;
        }

        if (inline is LineBreak)
        {
            return new ClosedCaptionFormattedTextRun(Environment.NewLine);
        }

        return new ClosedCaptionFormattedTextRun(string.Empty);
    }

    private static bool RunOrLineBreak(Inline inline) => inline is Run or LineBreak;

    private static Inline CloneInline(Inline inline)
    {
        if (inline is Run run)
        {
            // Copies keep only text, weight, style and decorations.
            return new Run(run.Text)
                        {
                            FontWeight = run.FontWeight,
                            FontStyle = run.FontStyle,
                            TextDecorations = run.TextDecorations
                        };
        }

        if (inline is LineBreak)
        {
            return new LineBreak();
        }

        return new Run(string.Empty);
    }

    internal void OnTextChanged()
    {
        if (!Loading)
        {
            // When primary and display cultures match, every copied entry but the primary's is
            // dropped, so switching display to one later copies the primary content afresh.
            if (MainWindow.IsMultiLanguage)
            {
                if (Equals(PrimaryCulture, DisplayCulture))
                {
                    foreach (KeyValuePair<string, (Paragraph Content, bool Cloned)> intermediate in paragraphs.Where(
                                 p => !Equals(p.Key, PrimaryCulture) && p.Value.Cloned).ToList())
                    {
                        paragraphs.Remove(intermediate.Key);
                    }
                }
                else if (paragraphs.TryGetValue(DisplayCulture, out (Paragraph Content, bool Cloned) paragraph))
                {
                    // Once the display culture is edited, its entry is stored as no longer cloned.
                    paragraphs[DisplayCulture] = (paragraph.Content, false);
                }
            }
        }

        // Changed is raised even while loading or in single-language mode.
        Changed?.Invoke(this, System.EventArgs.Empty);
    }

    private static void IgnoreCommandExecution(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
    }

    private static void IgnoredCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Reporting false disables controls bound to these commands; Handled stops further
        // routing.
        e.CanExecute = false;
        e.Handled = true;
    }
}
