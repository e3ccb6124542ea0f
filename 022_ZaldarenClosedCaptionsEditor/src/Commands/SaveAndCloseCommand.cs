using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.Design.ClosedCaptions;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ClosedCaptionsEditor.Commands;

/// <summary>
/// Saves every changed caption package and then closes the main window, passing the resulting
/// return code to it.
/// </summary>
public sealed class SaveAndCloseCommand : BaseCommand
{
    private readonly IEditor editor;

    private readonly ICaptionFileCreator fileCreator;
    
    private readonly ICaptionFileCreator variantFileCreator;
    
    private readonly MainWindow mainWindow;

    public SaveAndCloseCommand(MediaLoadingState mediaLoadingState, IEditor editor, ICaptionFileCreator fileCreator, ICaptionFileCreator variantFileCreator, MainWindow mainWindow) 
        : base(mediaLoadingState)
    {
        this.editor = editor;
        this.fileCreator = fileCreator;
        this.variantFileCreator = variantFileCreator;
        this.mainWindow = mainWindow;
    }

    /// <summary>
    /// Always enabled, so saving and closing stays available in every state this command sees.
    /// </summary>
    protected override bool CanExecute() => true;

    protected override void OnExecute(object parameter)
    {
        ClosedCaptionsEditorReturnCode returnCode = Save(editor, fileCreator, variantFileCreator);
        this.mainWindow.CloseWindow(returnCode);
    }

    /// <summary>
    /// Static so the save logic can be called without closing the window; it returns Error,
    /// NoChanges or Saved for the whole set of packages.
    /// </summary>
    public static ClosedCaptionsEditorReturnCode Save(IEditor editor, ICaptionFileCreator fileCreator, ICaptionFileCreator variantFileCreator)
    {
        // Returns Error only when every package has loaded captions and all of them are empty; a
        // package whose captions are not loaded counts as something that may still hold content.
        if (editor.Packages.Any(package => !package.CaptionsLoaded || package.TimelineData.Captions.Any()))
        {
            // When no package reports a change, nothing is written and NoChanges is returned.
            if (editor.Packages.Any(package => package.TimelineData.CaptionsChanged))
            {
                foreach (ClosedCaptionsPackage package in editor.Packages.Where(package => package.TimelineData.CaptionsChanged))
                {
                    // Packages with no culture are written by the default creator, with their cues
                    // left as they are.
                    ICaptionFileCreator captionFileCreator = fileCreator;
                    Translation.ILanguage? language = null;
                    
                    List<Zaldaren.ClosedCaptions.ICaptionCue> captions = package.TimelineData.Captions.ToList();

                    // A package with a culture is written by the variant creator, with each cue
                    // rebuilt to hold only that language's text while keeping its start and end
                    // times.
                    if (!string.IsNullOrEmpty(package.File.Culture))
                    {
                        captionFileCreator = variantFileCreator;
                        language = new Translation.Language(package.File.Culture);
                        
                        captions = captions.Select(caption =>
                        {
                            return new Zaldaren.ClosedCaptions.CaptionCue(
                                caption.StartTime,
                                caption.EndTime,
                                caption.GetTextForLanguage(language)
                            );
                        })
                        .ToList<Zaldaren.ClosedCaptions.ICaptionCue>();
                    }

                    // A changed package with no cues gets no file; instead its own return code is
                    // set to Error, while the overall result can still be Saved.
                    if (captions.Any())
                    {
                        captionFileCreator.SaveCaptionsToFile(package.File.MediaType, editor.MediaPlayback.Duration, captions, package.SourceCheckSums, 
                                                              package.File.ClosedCaptionsOutputPath);
                    }
                    else
                    {
                        package.File.ReturnCode = ClosedCaptionsEditorReturnCode.Error;
                    }
                }

                // Saved covers all changed packages, including any that were marked Error one by
                // one above.
                return ClosedCaptionsEditorReturnCode.Saved;
            }

            return ClosedCaptionsEditorReturnCode.NoChanges;
        }

        return ClosedCaptionsEditorReturnCode.Error;
    }
}
