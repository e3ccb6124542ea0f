/*
 * Describes one captioned media item to export: its scene, slide and media names, its media type,
 * its language and its captions asset. It also holds the snapshot of that asset that
 * CaptureCaptionsSnapshot takes, which the export later reads and deletes.
 */
using Zaldaren.Translation;
using System;

namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsExportTarget
{
    public int ProjectOrder { get; }

    public string SceneName { get; }

    public string SlideName { get; }

    public string MediaName { get; }

    public ClosedCaptionsExportMediaType MediaType { get; }

    public ILanguage Language { get; }

    public IAsset CaptionsAsset { get; }

    internal Guid CaptionsAssetGuid { get; private set; }

    internal string? CaptionsFilePath { get; private set; }

    internal Exception? CaptionsSnapshotException { get; private set; }

    public ClosedCaptionsExportTarget(
       int projectOrder,
       string sceneName,
       string slideName,
       string mediaName,
       ClosedCaptionsExportMediaType mediaType,
       ILanguage language,
       IAsset captionsAsset)
    {
        this.ProjectOrder = projectOrder;
        this.SceneName = sceneName;
        this.SlideName = slideName;
        this.MediaName = mediaName;
        this.MediaType = mediaType;
        this.Language = language;
        this.CaptionsAsset = captionsAsset;
    }

    /// <summary>
    /// Records the asset's Guid and saves the asset to a temp file. If either step throws, the
    /// exception is stored instead of thrown, and the export later reports it as this target's
    /// failure. Returns the same instance so the call fits inside a Select.
    /// </summary>
    internal ClosedCaptionsExportTarget CaptureCaptionsSnapshot()
    {
        try
        {
            this.CaptionsAssetGuid = this.CaptionsAsset.Guid;
            this.CaptionsFilePath = this.CaptionsAsset.SaveAssetToTempFile();
        }
        catch (Exception exception)
        {
            this.CaptionsSnapshotException = exception;
        }

        return this;
    }
}
