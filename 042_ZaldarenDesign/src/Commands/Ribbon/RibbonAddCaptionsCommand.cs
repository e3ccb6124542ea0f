using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ClosedCaptions;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using ClosedCaptionsEditorArguments = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorArguments;
using ClosedCaptionsEditorFile = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorFile;
using ClosedCaptionsEditorReturnCode = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorReturnCode;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// The base of the commands that add or edit the captions of audio or video (the derived commands
/// say which kind through MediaType); it opens the captions editor on a media's captions.
/// </summary>
public abstract class RibbonAddCaptionsCommand<T> : RibbonClosedCaptionsCommandBase<T> where T : IClosedCaptionedMedia<T>
{
    protected abstract MediaType MediaType { get; }

    /// <summary>
    /// The captions editor opens on a media whose captionable asset is a media file (as
    /// ViewClosedCaptions needs).
    /// </summary>
    protected bool IsSupportedByClosedCaptionsEditor => Media is { } media && media.CaptionableMediaAsset?.Asset is IMediaAsset;

    protected override void OnExecute(params object[] values)
    {
        if (Media is { } media)
        {
            LaunchCaptionsEditor(media, MediaType);
        }
    }

    /// <summary>
    /// Opens the captions editor on the media's captions (as the primary language's file) over the
    /// main window and waits for it. When the editor saved, its output becomes a captions asset of
    /// the project, named by customNameFunc from the file path when one is given; it is the one
    /// entry of allNewLanguageAssets, for the primary language (null). Without a captionable media
    /// asset or a window to open over, nothing opens and Cancel is returned.
    /// </summary>
    public static ClosedCaptionsEditorReturnCode ViewClosedCaptions(IClosedCaptionedMedia<T> media, MediaType mediaType,
        Func<string, string> customNameFunc, out (string Language, IAsset CaptionsAsset)[] allNewLanguageAssets)
    {
        allNewLanguageAssets = Array.Empty<(string, IAsset)>();
        var project = Project;
        Form owner = MainForm ?? Form.ActiveForm;
        if (media?.CaptionableMediaAsset?.Asset is not IMediaAsset mediaAsset || project == null || owner == null)
        {
            return ClosedCaptionsEditorReturnCode.Cancel;
        }

        var outputPath = PathHelper.GetTempFileName(".vtt");
        var file = new ClosedCaptionsEditorFile(string.Empty, mediaAsset, mediaType, mediaAsset.WorkingFilename,
            mediaAsset.OriginalFilename, outputPath, media.ClosedCaptionsAsset?.WorkingFilename, null);
        var languages = project.Languages;
        var arguments = new ClosedCaptionsEditorArguments(new[] { file }, languages?.PrimaryLanguage, languages?.DisplayLanguage,
            languages?.ToArray(), null, null);

        var result = Autofac.ResolutionExtensions.Resolve<IClosedCaptionsEditorLauncher>(Zaldaren.Configuration.ContainerFactoryBase.Container)
            .Launch(owner.Handle, arguments);
        if (result == ClosedCaptionsEditorReturnCode.Saved && File.Exists(outputPath))
        {
            var captionsAsset = new ClosedCaptionsFileService(project, new PathWrapper(), new FileSystemWrapper())
                .CreateClosedCaptionsAsset(outputPath, customNameFunc);
            allNewLanguageAssets = new[] { ((string)null, captionsAsset) };
        }

        return result;
    }

    /// <summary>
    /// Opens the captions editor on the media (as ViewClosedCaptions) and applies what it returns:
    /// saved captions become the media's captions asset, cleared captions remove it.
    /// </summary>
    public static ClosedCaptionsEditorReturnCode LaunchCaptionsEditor(IClosedCaptionedMedia<T> media, MediaType mediaType)
    {
        var result = ViewClosedCaptions(media, mediaType, Path.GetFileName, out var captions);
        if (result == ClosedCaptionsEditorReturnCode.Saved)
        {
            media.ClosedCaptionsAsset = captions.FirstOrDefault().CaptionsAsset;
        }
        else if (result == ClosedCaptionsEditorReturnCode.Cleared)
        {
            media.ClosedCaptionsAsset = null;
        }

        return result;
    }

    /// <summary>
    /// Removes the media's captions asset and lets the commands see the change.
    /// </summary>
    public static void ClearClosedCaptionsFromMedia(IClosedCaptionedMedia<T> media)
    {
        media.ClosedCaptionsAsset = null;
        Zaldaren.Design.Commands.Command.NotifyShapeSelectionChanged();
    }
}
