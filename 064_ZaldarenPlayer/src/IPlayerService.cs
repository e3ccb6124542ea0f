using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using TextDirection = Zaldaren.Enums.TextDirection;
using Zaldaren.Model.Text;
using Zaldaren.Progress;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;


namespace Zaldaren.Player;

/// <summary>
/// Services and state available to content while it is published. It covers output folders, text
/// and fonts to embed, files, scripts, windows and variables.
/// </summary>
[ComVisible(false)]
public interface IPlayerService : IPlayerServiceState
{
    /// <summary>
    /// Gets a value indicating whether Xml should be used to embed objects with Flash.
    /// </summary>
    bool UseXmlForFlash { get; }

    /// <summary>
    /// Output flags for the current publish.
    /// </summary>
    bool Offline { get; }

    /// <summary>
    /// Whether Flash (SWF) output is written (PlayerParts.Swf; no longer supported).
    /// </summary>
    bool Swf { get; }

    bool Lrs { get; }

    bool ThreeSixty { get; }

    bool Tincan { get; }

    bool Cmi5 { get; }

    /// <summary>
    /// Set when the publish is cancelled.
    /// </summary>
    bool Cancelled { get; }

    bool WaitForEncoderProcessExit { get; }

    bool StagePreview { get; }

    bool InteractionPreview { get; }

    /// <summary>
    /// Progress reporting, grouped by publish section.
    /// </summary>
    IProgressProvider<PublishProgressSectionId> Progress { get; }

    PlayerWriterType PublishType { get; }

    /// <summary>
    /// Gets only player parts that need to be published.
    /// </summary>
    PlayerParts Parts { get; }

    IPlayerCache Cache { get; }

    IPlayerPublishSettings PublishSettings { get; }

    IPlayerFrameData PlayerFrameData { get; }

    /// <summary>
    /// The content object being built.
    /// </summary>
    bwContent Content { get; }

    IPlayerContentProvider ContentProvider { get; }

    bool UsesSlide(Guid slideGuid);

    /// <summary>
    /// Folders used for output, transcripts, HTML5 output and temporary files.
    /// </summary>
    string InstalledContentFolder { get; }

    string InstallationFolder { get; }

    string ContentFolder { get; }

    string ContentFolderName { get; }

    string TranscriptsFolderName { get; }

    string TranscriptsFolder { get; }

    string Html5FolderName { get; }

    string Html5Folder { get; }

    string Html5TranscriptsFolderName { get; }

    string Html5TranscriptsFolder { get; }

    string TempFolder { get; }

    IImageContext ImageContext { get; }

    /// <summary>
    /// Output options that can be set while publishing.
    /// </summary>
    bool Transparent { get; set; }

    bool SupportRightClick { get; set; }

    bool SupportJavaScript { get; }

    bool HasThreeSixtyDegreeMedia { get; set; }

    bool HasThreeDObjectMedia { get; set; }

    bool HasHlsVideo { get; set; }

    bool DidHlsFallbackUnexpectedly { get; set; }

    bool SupportRightToLeft { get; set; }

    /// <summary>
    /// Running media durations in milliseconds.
    /// </summary>
    int AudioDurationInMilliseconds { get; set; }

    int VideoDurationInMilliseconds { get; set; }

    string TitleTextToEmbed { get; }

    /// <summary>
    /// Records text whose glyphs must be embedded for the font and style, optionally tied to an
    /// asset.
    /// </summary>
    void AddTextToEmbed(string fontName, FontStyle fontStyle, string text, PlayerTextType textType, string assetName = null);

    /// <summary>
    /// Records whole character ranges instead of specific text.
    /// </summary>
    void AddTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, params Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange[] ranges);

    /// <summary>
    /// Records Latin characters for the font and style.
    /// </summary>
    void AddLatinTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, string assetName);

    void AddTextToEmbed(string html, PlayerTextType textType);

    /// <summary>
    /// The html string is passed by ref and may be changed. isTextVariable tells which names are
    /// text variables.
    /// </summary>
    void AddTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable);

    /// <summary>
    /// JSON form; takes the text control, link id, direction and records as well.
    /// </summary>
    void AddJsonTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable,
        ITextControl textControl, string linkId, TextDirection textDirection, TextRecords textRecords);

    /// <summary>
    /// Returns the JSON object to use in place of the one passed in.
    /// </summary>
    JObject AddJObjectTextToEmbed(JObject jObject, PlayerTextType textType, Func<string, bool> isTextVariable,
        ITextControl textControl, string linkId, TextDirection textDirection, TextRecords textRecords);

    /// <summary>
    /// Adds the title text to the specified frame.
    /// </summary>
    void AddTitleTextToFrame(string text);

    /// <summary>
    /// Adds a script under an id and kind.
    /// </summary>
    void AddJavaScript(string id, string script, JavaScriptType javaScriptType);

    /// <summary>
    /// Used for adding a JavaScript property, function, or assignment to the global scope.
    /// </summary>
    void AddGlobalJavaScriptFunction(string script);

    /// <summary>
    /// Add a file to be included in the output. Returns the absolute path of the file in the output folder.
    /// </summary>
    string AddExternalFile(string fullPath);

    /// <summary>
    /// Add a file to be included specifically in the HTML5 output. Returns the absolute path of the file in the HTML5 output folder.
    /// </summary>
    string AddHtml5File(string fullPath);

    /// <summary>
    /// Add a file to be included in the output.
    /// </summary>
    void AddFile(string fullPath);

    /// <summary>
    /// Returns a list of files that need to be copied to the content.
    /// </summary>
    IList<string> Files { get; }

    /// <summary>
    /// Looks up a window by id.
    /// </summary>
    bwWindow GetWindow(string windowId);

    /// <summary>
    /// Adds a window to the document and returns it. This only has to be created once on an engine property to have access to
    /// change the engine dynamically on the stage. Otherwise it may be ok to set the engine at publish time.
    /// </summary>
    bwWindow AddWindow(string id, string linkId, int width, int height, eAlign align = eAlign.left, eVAlign vAlign = eVAlign.top, eAlignTo alignTo = eAlignTo.content);

    /// <summary>
    /// Adds a variable on a slide. resume is true by default.
    /// </summary>
    bwVariable AddVariable(string slideId, string name, eVarType type, string value, bool resume = true);

    /// <summary>
    /// Adds text data under a link id and key.
    /// </summary>
    void AddText(ITextProvider textProvider, string linkId, string key, bwTextData textData);

    /// <summary>
    /// Returns the ID based on the passed key that should be used to access the text data.
    /// Typically this will be the same as the key, except when an object has multiple bwText objects
    /// assigned to the same link. For example, body text for Word and PowerPoint stage objects.
    /// </summary>
    string GetTextLinkId(string key);

    /// <summary>
    /// User data given to the writer factory.
    /// </summary>
    object UserData { get; }

    LanguageOutputType LanguageOutputType { get; }

    VideoEncodeReason VideoEncodeReason { get; }
}
