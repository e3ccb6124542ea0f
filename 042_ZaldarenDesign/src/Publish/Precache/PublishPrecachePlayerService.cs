/*
 * Stands in as the player service for a pre-cache video encode. It reports a fixed HTML5-only,
 * non-preview mode and holds the content folder, cache, publish settings and a cancellation token.
 * Everything else is either settable state or a member that throws NotSupportedException.
 * PublishPrecacheWorker reads ContentFolder and Cancelled from it around each EncodeAndSave call.
 * A maintainer adding a call that hits a throwing member will see it fail at once rather than get
 * a default.
 */
using System.Drawing;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Progress;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Publishing;
using Autofac;
using bwVariable = Zaldaren.Bridgewater.Player.Objects.bwVariable;
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;
using System;
using System.Collections.Generic;
using System.Threading;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Design.Publish.Precache;

/// <inheritdoc />
internal sealed class PublishPrecachePlayerService(
    VideoEncodeReason videoEncodeReason, string contentFolder,
    IPlayerCache cache,
    IPlayerPublishSettings publishSettings,
    CancellationToken cancellationToken) : IPlayerService
{
    /// <summary>
    /// Cancelled reads this token on every access, so a cancellation requested after construction
    /// shows up at the next check, including both checks in the worker's IsValid.
    /// </summary>
    private readonly CancellationToken CancellationToken = cancellationToken;

    /// <summary>
    /// The worker creates this folder before encoding and tries to delete it after every request,
    /// whether encoding succeeded or threw, so it holds output for one request only.
    /// </summary>
    public string ContentFolder { get; } = contentFolder;

    public IPlayerCache Cache { get; } = cache;
    public IPlayerPublishSettings PublishSettings { get; } = publishSettings;
    /// <summary>
    /// This is not taken from the constructor: each instance builds its own NullProgressProvider,
    /// so no progress target can be supplied for this service.
    /// </summary>
    public IProgressProvider<PublishProgressSectionId> Progress { get; } = new NullProgressProvider<PublishProgressSectionId>();

    #region IPlayerService Implementation

    /// <summary>
    /// These constant flags describe a plain HTML5 run with no scrubbing, preview, Flash, MP4 or
    /// iOS output, and they never change between calls.
    /// </summary>
    public bool Scrubbing => false;
    public bool Previewing => false;
    public bool InteractionOnly => false;
    public bool FrameOnly => false;
    public bool iOS => false;
    public bool Html5 => true;

    public bool Swf => false;
    public bool MP4 => false;
    public VideoEncodeReason VideoEncodeReason { get; } = videoEncodeReason;
    public bool HonorNextButtonNavigation => false;
    /// <summary>
    /// This is computed on each read rather than stored, so a flag checked twice (as IsValid does
    /// before and after validating the asset) can change between the two reads.
    /// </summary>
    public bool Cancelled => CancellationToken.IsCancellationRequested;
    public bool WaitForEncoderProcessExit => true;
    /// <summary>
    /// These are plain auto-properties with no logic behind them; they start false or zero, and
    /// whatever sets them during encoding can read the values back from this same instance.
    /// </summary>
    public bool HasHlsVideo { get; set; }
    public bool DidHlsFallbackUnexpectedly { get; set; }
    public int VideoDurationInMilliseconds { get; set; }
    public int AudioDurationInMilliseconds { get; set; }
    public bool Transparent { get; set; }
    public bool SupportRightClick { get; set; }
    public bool SupportRightToLeft { get; set; }
    public bool HasThreeSixtyDegreeMedia { get; set; }

    public bool HasThreeDObjectMedia { get; set; }

    /// <summary>
    /// This delegates to PublishSettings on every read instead of copying the value at
    /// construction, so it follows the settings object as it is now.
    /// </summary>
    public LanguageOutputType LanguageOutputType => PublishSettings.LanguageOutputType;

    /// <summary>
    /// Unlike the members around it, this accepts a path and does nothing, so code that registers
    /// output files keeps working. The paths are not recorded anywhere, and reading Files throws.
    /// </summary>
    public void AddFile(string fullPath) { }

    /// <summary>
    /// From here on, every member of the interface region throws NotSupportedException. Any call
    /// reaching them fails immediately, and in the worker such an exception would be caught, logged
    /// and reported, leaving encodeResult null.
    /// </summary>
    public bool UsesSlide(Guid slideGuid) => throw new NotSupportedException();

    public void AddTextToEmbed(string fontName, FontStyle fontStyle, string text, PlayerTextType textType, string assetName = null) => throw new NotSupportedException();

    public void AddTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, params Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange[] ranges) => throw new NotSupportedException();

    public void AddLatinTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, string assetName) => throw new NotSupportedException();

    public void AddTextToEmbed(string html, PlayerTextType textType) => throw new NotSupportedException();

    public void AddTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable) => throw new NotSupportedException();

    public void AddJsonTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable, ITextControl textControl, string linkId, global::Zaldaren.Enums.TextDirection textDirection, global::Zaldaren.Drawing.Imaging.Text.Records.TextRecords textRecords) => throw new NotSupportedException();

    public Newtonsoft.Json.Linq.JObject AddJObjectTextToEmbed(Newtonsoft.Json.Linq.JObject jObject, PlayerTextType textType, Func<string, bool> isTextVariable, ITextControl textControl, string linkId, global::Zaldaren.Enums.TextDirection textDirection, global::Zaldaren.Drawing.Imaging.Text.Records.TextRecords textRecords) => throw new NotSupportedException();

    public void AddTitleTextToFrame(string text) => throw new NotSupportedException();

    public void AddJavaScript(string id, string script, JavaScriptType javaScriptType) => throw new NotSupportedException();

    public void AddGlobalJavaScriptFunction(string script) => throw new NotSupportedException();

    public string AddExternalFile(string fullPath) => throw new NotSupportedException();

    public string AddHtml5File(string fullPath) => throw new NotSupportedException();

    public bwWindow GetWindow(string windowId) => throw new NotSupportedException();

    public bwWindow AddWindow(string id, string linkId, int width, int height, eAlign align = eAlign.left, eVAlign vAlign = eVAlign.top, eAlignTo alignTo = eAlignTo.content) => throw new NotSupportedException();

    public bwVariable AddVariable(string slideId, string name, eVarType type, string value, bool resume = true) => throw new NotSupportedException();

    public void AddText(ITextProvider textProvider, string linkId, string key, Bridgewater.Player.Objects.Data.bwTextData textData) => throw new NotSupportedException();

    public string GetTextLinkId(string key) => throw new NotSupportedException();

    #endregion

    #region Not Supported

    /// <summary>
    /// Even these getters throw, so merely reading one, for example while inspecting the object,
    /// raises NotSupportedException; only the members above this region return values.
    /// </summary>
    public bool UseXmlForFlash => throw new NotSupportedException();
    public bool Offline => throw new NotSupportedException();
    public bool Lrs => throw new NotSupportedException();
    public bool ThreeSixty => throw new NotSupportedException();
    public bool Tincan => throw new NotSupportedException();
    public bool Cmi5 => throw new NotSupportedException();
    public bool StagePreview => throw new NotSupportedException();
    public bool InteractionPreview => throw new NotSupportedException();
    public PlayerWriterType PublishType => throw new NotSupportedException();
    public PlayerParts Parts => throw new NotSupportedException();
    public IPlayerFrameData PlayerFrameData => throw new NotSupportedException();
    public Bridgewater.Player.bwContent Content => throw new NotSupportedException();
    public IPlayerContentProvider ContentProvider => throw new NotSupportedException();
    public string InstalledContentFolder => throw new NotSupportedException();
    public string InstallationFolder => throw new NotSupportedException();
    public string ContentFolderName => throw new NotSupportedException();
    public string TranscriptsFolderName => throw new NotSupportedException();
    public string TranscriptsFolder => throw new NotSupportedException();
    public string Html5FolderName => throw new NotSupportedException();
    public string Html5Folder => throw new NotSupportedException();
    public string Html5TranscriptsFolderName => throw new NotSupportedException();
    public string Html5TranscriptsFolder => throw new NotSupportedException();
    public string TempFolder => throw new NotSupportedException();
    public global::Zaldaren.Drawing.Imaging.IImageContext ImageContext => throw new NotSupportedException();
    public bool SupportJavaScript => throw new NotSupportedException();
    public string TitleTextToEmbed => throw new NotSupportedException();
    public IList<string> Files => throw new NotSupportedException();
    public object UserData => throw new NotSupportedException();

    #endregion
}
