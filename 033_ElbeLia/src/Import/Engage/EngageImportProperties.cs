/*
 * Builds the settings for an Engage interaction import, either from a player tab or from a
 * PowerPoint slide's tags. FromTab takes the project path and tab name from the tab and fixes the
 * finish label to Close. FromSlide reads the interaction file name, finish message and
 * finish-button mode from the slide's tags. It takes the theme number, layout number and unescaped
 * title from the slide.
 */
using System;
using System.IO;
using ElbeLia.Import.Engage;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Studio;
using ElbeLia.Import.PowerPoint.Text;

namespace ElbeLia.Import.Engage;

internal sealed class EngageImportProperties : IEngageImportProperties
{ 
    public static EngageImportProperties FromTab(PlayerTabImport playerTabImport)
    {
        EngageImportProperties properties = new()
        {
            ProjectPath = playerTabImport.FilePathAndName,
            FinishButtonLabel = "Close",
            TabName = playerTabImport.TabName,
        };
        return properties;
    }

    public static EngageImportProperties FromSlide(string originalPptxFilePathAndName, ProcessSlideContext processSlideContext)
    {
        SlidelikeImport device = processSlideContext.SlidelikeImport;
        Tags tags = new Tags(processSlideContext.SlidelikePart);

        string path = tags.String("ENGAGE_INTERACTION_FILENAME");

        // If the tagged path does not exist, the same file name is looked for beside the source
        // presentation instead. For example, a tagged C:\old\quiz with the deck in D:\decks
        // becomes D:\decks\quiz, and the new path is not checked again.
        if (!File.Exists(path))
        {
            string originalDir = Path.GetDirectoryName(originalPptxFilePathAndName);
            string fileName = Path.GetFileName(path);
            path = Path.Combine(originalDir, fileName);
        }

        FinishButtonVisibility completionVisibility = FinishButtonVisibilityFromTags(tags);
         
        EngageImportProperties properties = new()
        {
            DesignId = device.SlideThemeNumber,
            LayoutId = device.SlideLayoutNumber,
            SlideTitle = StringEscaper.UnescapeText(device.Title),
            FinishButtonLabel = tags.String("ENGAGE_INTERACTION_FINISH_MESSAGE"),
            FinishButtonVisibility = completionVisibility,
            ProjectPath = path
        };
        return properties;
    }

    private static FinishButtonVisibility FinishButtonVisibilityFromTags(Tags tags)
    {
        // The tag is trimmed and lowercased before matching: 1 hides the finish button, 2 always
        // shows it, and any other value shows it upon completion.
        string finishVisibiltyCode = tags.TrimmedLowerString("ENGAGE_INTERACTION_FINISH");
        return finishVisibiltyCode switch
        {
            "1" => FinishButtonVisibility.DoNotShow,
            "2" => FinishButtonVisibility.ShowAlways,
            _ => FinishButtonVisibility.UponCompletion
        };
    }

    public string SlideTitle { get; set; }

    public string TabName { get; set; }

    public string ProjectPath { get; set; }

    public string FinishButtonLabel { get; set; }

    public FinishButtonVisibility FinishButtonVisibility { get; set; }

    public int DesignId { get; set; }

    public int LayoutId { get; set; }
}
