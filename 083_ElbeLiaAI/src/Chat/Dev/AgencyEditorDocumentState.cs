namespace ElbeLia.AI.Chat.Dev;

/// <summary>
/// A snapshot of an agency yaml and the file it was opened from.
/// </summary>
internal sealed class AgencyEditorDocumentState
{
    /// <summary>
    /// Yaml text at the last open or save point, compared against to detect unsaved edits.
    /// </summary>
    public string CleanSnapshotYaml { get; set; }
    public string OriginalFileName { get; set; }
    public bool IsUnsavedCopy { get; set; }
}
