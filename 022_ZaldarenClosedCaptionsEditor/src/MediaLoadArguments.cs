/*
 * Turns a saved editor file into the inputs needed to load media: a language built from the file's
 * culture, the media path and type, and an optional captions path. The captions path stays null
 * when the file names none, and ClosedCaptionsFileProvided also requires that file to exist on
 * disk.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Translation;
using ClosedCaptionsEditorFile = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorFile;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class MediaLoadArguments
{
    public MediaLoadArguments(ClosedCaptionsEditorFile file)
    {
        Language = new Language(file.Culture);
        MediaFilePath = file.MediaInputPath;
        MediaType = file.MediaType;
        if (!string.IsNullOrEmpty(file.ClosedCaptionsInputPath))
        {
            ClosedCaptionsFilePath = file.ClosedCaptionsInputPath;
        }
    }

    public ILanguage Language { get; }
    public string MediaFilePath { get; }
    public string ClosedCaptionsFilePath { get; }
    public MediaType MediaType { get; }

    public bool ClosedCaptionsFileProvided()
    {
        return !string.IsNullOrEmpty(ClosedCaptionsFilePath) && System.IO.File.Exists(ClosedCaptionsFilePath);
    }
}
