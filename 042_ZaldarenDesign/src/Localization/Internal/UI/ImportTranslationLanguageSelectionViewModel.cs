/*
 * Holds the import dialog's chosen file, its translation type and the source and target language
 * codes, and enables OK only when all three are filled. BrowseForFile takes a file from the
 * injected browse callback and hands it to SetFile. SetFile resets both languages and, for Xliff
 * files, tries to read them from the file. It remembers the codes it reads, so the view can flag
 * whether each current choice still matches the file.
 */
using System.Globalization;
using System.IO;
using Microsoft.Extensions.Logging;
using GlobalizationTranslationType = Zaldaren.Globalization.TranslationType;
using System;

namespace Zaldaren.Design.Localization.Internal.UI;

internal sealed class ImportTranslationLanguageSelectionViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Returns null when the user cancels, which leaves the current file and languages untouched.
    /// </summary>
    private readonly Func<(string FileName, GlobalizationTranslationType Type)?> browseAction;
    /// <summary>
    /// Set only from languages read out of an Xliff file in SetFile; null means nothing was
    /// detected.
    /// </summary>
    private string? detectedSourceCode;
    private string? detectedTargetCode;
    private string? fileName;
    private string? sourceLanguageCode;
    private string? targetLanguageCode;

    public string? FileName
    {
        get => fileName;
        private set
        {
            if (SetField(ref fileName, value))
            {
                NotifyPropertyChanged(nameof(FileNameDisplay));
                NotifyPropertyChanged(nameof(IsOkButtonEnabled));
            }
        }
    }

    /// <summary>
    /// Shows only the name part, so a path such as Work\fr.xlf displays as fr.xlf; an empty or null
    /// path gives null.
    /// </summary>
    public string? FileNameDisplay => !string.IsNullOrEmpty(fileName) ? Path.GetFileName(fileName) : null;

    public GlobalizationTranslationType TranslationType { get; private set; }

    public string? SourceLanguageCode
    {
        get => sourceLanguageCode;
        set
        {
            if (SetField(ref sourceLanguageCode, value))
            {
                NotifyPropertyChanged(nameof(IsOkButtonEnabled));
                NotifyPropertyChanged(nameof(IsSourceDetectedFromFile));
            }
        }
    }

    public string? TargetLanguageCode
    {
        get => targetLanguageCode;
        set
        {
            if (SetField(ref targetLanguageCode, value))
            {
                NotifyPropertyChanged(nameof(IsOkButtonEnabled));
                NotifyPropertyChanged(nameof(IsTargetDetectedFromFile));
            }
        }
    }

    /// <summary>
    /// Comparison ignores case, so a chosen "en-us" still counts as detected when the file says
    /// "en-US".
    /// </summary>
    public bool IsSourceDetectedFromFile =>
        detectedSourceCode != null &&
        string.Equals(sourceLanguageCode, detectedSourceCode, StringComparison.OrdinalIgnoreCase);

    public bool IsTargetDetectedFromFile =>
        detectedTargetCode != null &&
        string.Equals(targetLanguageCode, detectedTargetCode, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Language codes made only of spaces keep OK disabled, as does an empty file name.
    /// </summary>
    public bool IsOkButtonEnabled =>
        !string.IsNullOrEmpty(FileName) &&
        !string.IsNullOrWhiteSpace(SourceLanguageCode) &&
        !string.IsNullOrWhiteSpace(TargetLanguageCode);

    public ImportTranslationLanguageSelectionViewModel(
        Func<(string FileName, GlobalizationTranslationType Type)?> browseAction)
    {
        this.browseAction = browseAction;
    }

    public void BrowseForFile()
    {
        var selection = browseAction();

        if (selection == null)
        {
            return;
        }

        SetFile(selection.Value.FileName, selection.Value.Type);
    }

    public void SetFile(string selectedFileName, GlobalizationTranslationType transType)
    {
        TranslationType = transType;
        FileName = selectedFileName;

        // Reset detection state before parsing
        detectedSourceCode = null;
        detectedTargetCode = null;

        // Default the source language to the current UI culture.
        SourceLanguageCode = CultureInfo.CurrentUICulture.Name;
        TargetLanguageCode = null;

        if (transType == GlobalizationTranslationType.Xliff)
        {
            try
            {
                // Both languages are read before any property is set, so a failure in either read
                // leaves the UI-culture source and the empty target in place.
                var builder = Globalization.Internal.Xliff.XliffBuilderSelector.Resolve(selectedFileName);
                var source = builder.GetSourceLanguage(selectedFileName);
                var target = builder.GetTargetLanguage(selectedFileName);

                if (!string.IsNullOrEmpty(source))
                {
                    // Stored before assigning SourceLanguageCode, so the detection flag raised by
                    // its setter already reads true.
                    detectedSourceCode = source;
                    SourceLanguageCode = source;
                }

                if (!string.IsNullOrEmpty(target))
                {
                    detectedTargetCode = target;
                    TargetLanguageCode = target;
                }
            }
            catch (Exception ex)
            {
                // If language parsing fails, keep defaults
                Diagnostics.Loggers.Translation
                    .LogDebug(ex, "Failed to pre-parse language metadata from Xliff file");
            }
        }

        // Raised again because the setters notify only when a value changes. If the file's
        // language equals the previous choice, or detection was reset while the code stayed the
        // same, the flags would otherwise stay stale.
        NotifyPropertyChanged(nameof(IsSourceDetectedFromFile));
        NotifyPropertyChanged(nameof(IsTargetDetectedFromFile));
    }
}
