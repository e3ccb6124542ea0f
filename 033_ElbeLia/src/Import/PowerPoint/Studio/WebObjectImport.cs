/*
 * Builds a web object's settings from its shape tags, but only for presentations whose presenter
 * version tag is 7 or higher; Create returns null otherwise, including when the tag is missing.
 * The constructor requires WEB_OBJECT_ID and looks for an optional local_files.zip under
 * webobjects/<short id> in the unpacked content. It then translates the numeric tag codes into
 * display, browser window, delay and playback settings.
 */
using System;
using System.IO;
using System.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;

namespace ElbeLia.Import.PowerPoint.Studio;

internal sealed class WebObjectImport
{
    public static WebObjectImport Create(string pptaContentPath, PresentationImport presentationImport, Shapelike shapelike)
    {
        var presentationTags = new Tags(presentationImport);
        var shapeTags = new Tags(shapelike);

        int? presentationVersion = presentationTags.Int("ZALDAREN_PRESENTER_VERSION");
        if (presentationVersion is null or < 7)
        {
            return null;
        }

        return new WebObjectImport(pptaContentPath, shapeTags);
    }

    public string Id { get; }
    public string Address { get; }
    public string LocalFilesZipPptaContentFilePathAndName { get; }
    public VideoDisplayMode VideoDisplayMode { get; }
    public BrowserControls? BrowserControls { get; }
    public BrowserWindowSize? BrowserWindowSize { get; }
    public Size? CustomWindowSize { get; }
    public int DelayAppearance { get; }
    public PlayMovie PlayMovie { get; }

    private WebObjectImport(string pptaContentPath, Tags shapeTags)
    {
        Id = shapeTags.String("WEB_OBJECT_ID");
        if (Id == null)
        {
            throw new Exception("Cannot get 'WEB_OBJECT_ID' tag");
        }

        Address = shapeTags.String("WEB_OBJECT_URL");

        // Uses the same six-character shortening as videos, so an id shorter than six characters
        // throws here.
        string idMappedWebObjectFolderName = PptaHelper.PptaIdFolderName(Id);
        string localFilePathAndName = Path.Combine(pptaContentPath, "webobjects", idMappedWebObjectFolderName, "local_files.zip");
        if (File.Exists(localFilePathAndName))
        {
            LocalFilesZipPptaContentFilePathAndName = localFilePathAndName;
        }

        int? displayModeValue = shapeTags.Int("WEB_OBJECT_VIDEO_DISPLAY_MODE");
        // Only a value of 0 shows the object in the slide; any other value, or a missing tag,
        // opens a new browser window.
        VideoDisplayMode = displayModeValue == 0 ? Zaldaren.Enums.VideoDisplayMode.InSlide : Zaldaren.Enums.VideoDisplayMode.InNewBrowserWindow;
        // Browser settings apply only to a new window; for in-slide objects BrowserControls,
        // BrowserWindowSize and CustomWindowSize stay null.
        if (VideoDisplayMode == Zaldaren.Enums.VideoDisplayMode.InNewBrowserWindow)
        {
            int? controlsValue = shapeTags.Int("WEB_OBJECT_BROWSER_CONTROLS");
            // 0 or a missing tag keeps the default controls; any other value hides them.
            BrowserControls = controlsValue.GetValueOrDefault() == 0 ? Zaldaren.Enums.BrowserControls.Default : Zaldaren.Enums.BrowserControls.NoControls;

            int? sizeValue = shapeTags.Int("WEB_OBJECT_WINDOW_SIZE");
            switch (sizeValue)
            {
                case 0: BrowserWindowSize = Zaldaren.Enums.BrowserWindowSize.Default; break;
                case 1: BrowserWindowSize = Zaldaren.Enums.BrowserWindowSize.FullScreen; break;
                case 2: BrowserWindowSize = Zaldaren.Enums.BrowserWindowSize.Custom; break;
                // Any other code, including a missing tag, is reported through AssertFail and sets
                // no window size, so no custom size is read.
                default: PowerPointImportLog.AssertFail("Invalid window size selection"); break;
            }

            if (BrowserWindowSize == Zaldaren.Enums.BrowserWindowSize.Custom)
            {
                int? widthValue = shapeTags.Int("WEB_OBJECT_WINDOW_SIZE_WIDTH");
                int? heightValue = shapeTags.Int("WEB_OBJECT_WINDOW_SIZE_HEIGHT");
                if (widthValue is int width && heightValue is int height)
                {
                    CustomWindowSize = new Size(width, height);
                }
                else
                {
                    PowerPointImportLog.AssertFail("Cannot get custom window size");
                    // Fallback so that a custom window still has dimensions when either size tag
                    // is missing.
                    CustomWindowSize = new Size(100, 100);
                }
            }
        }

        float? delayValue = shapeTags.Float("WEB_OBJECT_START_TIME");
        // Converts seconds to milliseconds with truncation: 1.5 gives 1500, 0.0019 gives 1, and a
        // missing tag gives 0.
        DelayAppearance = (int)((delayValue ?? 0) * 1000.0f);

        int? playMovieValue = shapeTags.Int("WEB_OBJECT_PLAY_MOVIE");
        // 1 or a missing tag plays automatically; any other value waits for a click.
        PlayMovie = playMovieValue.GetValueOrDefault(1) == 1 ? Zaldaren.Enums.PlayMovie.Automatically : Zaldaren.Enums.PlayMovie.WhenClicked;
    }
}
