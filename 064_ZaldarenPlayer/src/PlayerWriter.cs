using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model.Text;
using Zaldaren.Progress;
using Zaldaren.Windows.Forms.Publishing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TextDirection = Zaldaren.Enums.TextDirection;
using FontStyle = System.Drawing.FontStyle;
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;

namespace Zaldaren.Player;

/// <summary>
/// Writes a content provider's player output into an output folder: builds the player content object
/// through PlayerContentPublisher, copies the player, and writes the content data, scripts, text to
/// embed, the 360 description and the quality and file manifests. The services that content calls
/// while it is published (text to embed, scripts, files, windows, variables) collect here.
/// </summary>
public sealed class PlayerWriter : IPlayerWriter, IPlayerContentConsumer
{
    /// <summary>The folder under the output folder that holds the player and its data.</summary>
    private const string PlayerFolderName = "html5";
    private const string DataFolderName = "data";

    private readonly string outputFolder;
    private readonly PlayerWriterSettings settings;
    private readonly Dictionary<string, SortedSet<char>> textToEmbed = new Dictionary<string, SortedSet<char>>();
    private readonly Dictionary<string, SortedSet<CharacterRange>> rangesToEmbed = new Dictionary<string, SortedSet<CharacterRange>>();
    private readonly Dictionary<string, (string Script, JavaScriptType Type)> javaScripts = new Dictionary<string, (string, JavaScriptType)>();
    private readonly List<string> globalJavaScript = new List<string>();
    private readonly Dictionary<string, List<bwTextData>> texts = new Dictionary<string, List<bwTextData>>();
    private readonly StringBuilder titleText = new StringBuilder();
    private string tempFolder;

    private PlayerWriter(string outputFolder, PlayerWriterSettings settings, object userData)
    {
        this.outputFolder = outputFolder;
        this.settings = settings;
        UserData = userData;
    }

    /// <summary>
    /// Creates a writer for the output folder; set ContentProvider before handing the writer to code
    /// that reads the content without writing it.
    /// </summary>
    public static PlayerWriter Create(string outputFolder, PlayerWriterSettings settings, object userData = null)
    {
        return new PlayerWriter(outputFolder, settings, userData);
    }

    /// <summary>
    /// Copies the player's files (the folder and all its subfolders) into the destination folder.
    /// </summary>
    public static void CopyPlayer(string playerSourceDirectoryPath, string destinationPath)
    {
        Directory.CreateDirectory(destinationPath);
        foreach (var directory in Directory.GetDirectories(playerSourceDirectoryPath, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.Combine(destinationPath, GetRelativePath(playerSourceDirectoryPath, directory)));
        }

        foreach (var file in Directory.GetFiles(playerSourceDirectoryPath, "*", SearchOption.AllDirectories))
        {
            File.Copy(file, Path.Combine(destinationPath, GetRelativePath(playerSourceDirectoryPath, file)), true);
        }
    }

    /// <summary>
    /// Creates (when missing) and returns the player's data folder of the given name in the output folder.
    /// </summary>
    public static string CreatePlayerDataOutputDirectory(string outputFolder, string name)
    {
        var path = Path.Combine(outputFolder, PlayerFolderName, DataFolderName, name);
        Directory.CreateDirectory(path);
        return path;
    }

    private static string GetRelativePath(string root, string path)
    {
        return path.Substring(root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length)
            .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }

    #region IPlayerServiceState

    public bool Scrubbing => (PublishType & PlayerWriterType.Scrubbing) != 0;
    public bool Previewing => (PublishType & PlayerWriterType.Preview) != 0;
    public bool InteractionOnly => (PublishType & PlayerWriterType.InteractionOnly) != 0;
    public bool FrameOnly => (PublishType & PlayerWriterType.FrameOnly) != 0;
    public bool iOS => (Parts & PlayerParts.iOS) != 0;
    public bool Html5 => (Parts & PlayerParts.Html5) != 0;
    public bool MP4 => (Parts & PlayerParts.MP4) != 0;
    public bool HonorNextButtonNavigation => (Parts & PlayerParts.HonorNextButtonNavigation) != 0;

    #endregion

    #region IPlayerService

    public bool UseXmlForFlash => settings.UseXmlForFlash;
    public bool Offline => (Parts & PlayerParts.Offline) != 0;
#pragma warning disable CS0618 // Swf stays readable: it is never set any more.
    public bool Swf => (Parts & PlayerParts.Swf) != 0;
#pragma warning restore CS0618
    public bool Lrs => Tincan && (Parts & PlayerParts.Lms) != 0;
    public bool ThreeSixty => (Parts & PlayerParts.ThreeSixty) != 0;
    public bool Tincan => (Parts & PlayerParts.Tincan) != 0;
    public bool Cmi5 => (Parts & PlayerParts.Cmi5) != 0;

    /// <summary>Cancelling the settings' task state cancels the write.</summary>
    public bool Cancelled => settings.State?.Cancelled ?? settings.Cancelled;

    public bool WaitForEncoderProcessExit => !Previewing;

    /// <summary>A preview of a single slide on the stage.</summary>
    public bool StagePreview => Previewing && (PublishType & PlayerWriterType.Slide) != 0 && !InteractionOnly;

    public bool InteractionPreview => Previewing && InteractionOnly;

    public IProgressProvider<PublishProgressSectionId> Progress =>
        settings.ProgressProvider ??= new NullProgressProvider<PublishProgressSectionId>();

    public PlayerWriterType PublishType => settings.PublishType;
    public PlayerParts Parts => settings.Parts;
    public IPlayerCache Cache => ContentProvider?.Cache;
    public IPlayerPublishSettings PublishSettings => settings.PublishSettingsOverride ?? ContentProvider?.PlayerPublishSettings;
    public IPlayerFrameData PlayerFrameData => ContentProvider?.PlayerFrameData;
    public bwContent Content { get; private set; }

    /// <summary>The content being written; Write sets it, and callers that only read the content set it themselves.</summary>
    public IPlayerContentProvider ContentProvider { get; set; }

    /// <summary>A full publish writes every slide.</summary>
    public bool UsesSlide(Guid slideGuid) => true;

    public string InstallationFolder => AppDomain.CurrentDomain.BaseDirectory;
    public string InstalledContentFolder => Path.Combine(InstallationFolder, PlayerDirectoryNames.PlayerRootDirectory);
    public string ContentFolderName => settings.ContentFolderName;
    public string ContentFolder => Path.Combine(outputFolder, ContentFolderName);
    public string TranscriptsFolderName => "transcripts";
    public string TranscriptsFolder => Path.Combine(ContentFolder, TranscriptsFolderName);
    public string Html5FolderName => PlayerWriterSettings.Html5FolderName;
    public string Html5Folder => Path.Combine(outputFolder, Html5FolderName);
    public string Html5TranscriptsFolderName => TranscriptsFolderName;
    public string Html5TranscriptsFolder => Path.Combine(Html5Folder, Html5TranscriptsFolderName);

    /// <summary>A folder of this writer's own under the system's temp folder, created on first use.</summary>
    public string TempFolder
    {
        get
        {
            if (tempFolder == null)
            {
                tempFolder = Path.Combine(Path.GetTempPath(), "PlayerWriter_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(tempFolder);
            }

            return tempFolder;
        }
    }

    /// <summary>No image context is handed to the writer; content that needs one creates its own.</summary>
    public IImageContext ImageContext => null;

    public bool Transparent { get; set; }
    public bool SupportRightClick { get; set; }
    public bool SupportJavaScript => Html5;
    public bool HasThreeSixtyDegreeMedia { get; set; }
    public bool HasThreeDObjectMedia { get; set; }
    public bool HasHlsVideo { get; set; }
    public bool DidHlsFallbackUnexpectedly { get; set; }
    public bool SupportRightToLeft { get; set; }
    public int AudioDurationInMilliseconds { get; set; }
    public int VideoDurationInMilliseconds { get; set; }
    public string TitleTextToEmbed => titleText.ToString();

    public void AddTextToEmbed(string fontName, FontStyle fontStyle, string text, PlayerTextType textType, string assetName = null)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        var key = fontName + "|" + fontStyle;
        if (!textToEmbed.TryGetValue(key, out var characters))
        {
            textToEmbed[key] = characters = new SortedSet<char>();
        }

        characters.UnionWith(text);
    }

    /// <summary>Whole ranges are recorded by name beside the font's characters.</summary>
    public void AddTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, params CharacterRange[] ranges)
    {
        var key = fontName + "|" + fontStyle;
        if (!rangesToEmbed.TryGetValue(key, out var set))
        {
            rangesToEmbed[key] = set = new SortedSet<CharacterRange>();
        }

        set.UnionWith(ranges);
    }

    public void AddLatinTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, string assetName)
    {
        var latin = new string(Enumerable.Range(0x20, 0x7F - 0x20).Concat(Enumerable.Range(0xA0, 0x100 - 0xA0)).Select(c => (char)c).ToArray());
        AddTextToEmbed(fontName, fontStyle, latin, textType, assetName);
    }

    public void AddTextToEmbed(string html, PlayerTextType textType)
    {
        AddTextToEmbed(Content?.DefaultFont, FontStyle.Regular, StripTags(html), textType);
    }

    public void AddTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable)
    {
        AddTextToEmbed(html, textType);
    }

    public void AddJsonTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable,
        ITextControl textControl, string linkId, TextDirection textDirection, TextRecords textRecords)
    {
        AddTextToEmbed(html, textType);
    }

    public JObject AddJObjectTextToEmbed(JObject jObject, PlayerTextType textType, Func<string, bool> isTextVariable,
        ITextControl textControl, string linkId, TextDirection textDirection, TextRecords textRecords)
    {
        if (jObject != null)
        {
            var html = string.Concat(jObject.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String).Select(v => (string)v));
            AddJsonTextToEmbed(ref html, textType, isTextVariable, textControl, linkId, textDirection, textRecords);
        }

        return jObject;
    }

    public void AddTitleTextToFrame(string text)
    {
        titleText.Append(text);
    }

    public void AddJavaScript(string id, string script, JavaScriptType javaScriptType)
    {
        javaScripts[id] = (script, javaScriptType);
    }

    public void AddGlobalJavaScriptFunction(string script)
    {
        if (!globalJavaScript.Contains(script))
        {
            globalJavaScript.Add(script);
        }
    }

    public string AddExternalFile(string fullPath)
    {
        return CopyInto(fullPath, outputFolder);
    }

    public string AddHtml5File(string fullPath)
    {
        return CopyInto(fullPath, Html5Folder);
    }

    public void AddFile(string fullPath)
    {
        if (!Files.Contains(fullPath))
        {
            Files.Add(fullPath);
        }
    }

    public IList<string> Files => settings.Files;

    public bwWindow GetWindow(string windowId)
    {
        return Content?.Display?.Windows.FirstOrDefault(w => w.Id == windowId);
    }

    public bwWindow AddWindow(string id, string linkId, int width, int height, eAlign align = eAlign.left, eVAlign vAlign = eVAlign.top, eAlignTo alignTo = eAlignTo.content)
    {
        var window = GetWindow(id);
        if (window == null)
        {
            window = new bwWindow(id, linkId, width, height, align, vAlign, alignTo);
            Content.Display ??= new bwDisplay();
            Content.Display.AddWindow(window);
        }

        return window;
    }

    public bwVariable AddVariable(string slideId, string name, eVarType type, string value, bool resume = true)
    {
        bwObject owner = string.IsNullOrEmpty(slideId)
            ? null
            : Content.Scenes.Select(scene => (bwObject)scene.FindSlide(slideId)).FirstOrDefault(slide => slide != null);
        return (owner ?? Content).AddVariable(name, type, value, resume);
    }

    public void AddText(ITextProvider textProvider, string linkId, string key, bwTextData textData)
    {
        if (!texts.TryGetValue(key, out var list))
        {
            texts[key] = list = new List<bwTextData>();
        }

        list.Add(textData);
    }

    /// <summary>The key itself for its first text; key_1, key_2 ... for the further texts under it.</summary>
    public string GetTextLinkId(string key)
    {
        return texts.TryGetValue(key, out var list) && list.Count > 0 ? key + "_" + list.Count : key;
    }

    public object UserData { get; }

    public LanguageOutputType LanguageOutputType => PublishSettings.LanguageOutputType;

    public VideoEncodeReason VideoEncodeReason =>
        Scrubbing ? VideoEncodeReason.Scrub : Previewing ? VideoEncodeReason.Preview : VideoEncodeReason.Publish;

    #endregion

    #region IPlayerContentConsumer

    public void Consume(bwContent content)
    {
        Content = content;
    }

    #endregion

    #region IPlayerWriter

    public bool Write(IPlayerContentProvider contentProvider)
    {
        ContentProvider = contentProvider;
        Directory.CreateDirectory(outputFolder);

        var publisher = new PlayerContentPublisher(this);
        publisher.InitializeCreateContent(this, contentProvider);
        // The slides' prompts open in the content's windows (the message window), so those come first.
        publisher.CreateContentWindows(contentProvider);
        if (publisher.CreateContentScenes(settings, contentProvider) || Cancelled)
        {
            return false;
        }

        publisher.CreateContentActionLinks(contentProvider);
        publisher.CreateContentTimers(contentProvider);
        publisher.CreateContentQuizzes(contentProvider);
        publisher.CreateContentScoring(contentProvider);
        publisher.CreateContentThumbnails(contentProvider);
        publisher.CreateContentVariables(contentProvider);
        publisher.CreatePlayerVariables(contentProvider);
        publisher.CreateContentLocalization(contentProvider);
        publisher.CreateBackgroundAudio(contentProvider);
        if (Previewing)
        {
            publisher.CreateContentPreviewInformation();
        }

        if (settings.XApiData != null)
        {
            publisher.CreateXApiData(settings.XApiData, PublishSettings.Language);
        }

        publisher.OnContentCreationComplete(settings, contentProvider.PlayerContent, Content);
        if (Cancelled)
        {
            return false;
        }

        var playerSource = PlayerDirectoryNames.GetRootDirectoryPath(this);
        var playerFolder = Path.Combine(outputFolder, PlayerFolderName);
        if (Directory.Exists(playerSource))
        {
            CopyPlayer(playerSource, playerFolder);
        }

        WriteData();
        CopyFiles();

        var serializer = new CamelCaseJsonConvertSerializer();
        ThreeSixtyJsonWriter.WriteJson(Zaldaren.Configuration.Instances.FileSystem, serializer, Parts, outputFolder,
            settings.ThreeSixtyReviewScenes ?? Enumerable.Empty<IThreeSixtyReviewScene>(),
            settings.ThreeSixtyReviewSlides ?? Enumerable.Empty<IThreeSixtyReviewSlide>(),
            contentProvider, Content?.Version, Content?.CourseId, PublishSettings.ContentName, null, AddFile);

        QualityManifestWriter.WriteQualityManifest(
            new FileInfo(Path.Combine(CreatePlayerDataOutputDirectory(outputFolder, "resources"), PublishManifestFileNames.QualityManifestFilename)),
            PublishSettings.VideoQuality, PublishSettings.VideoAudioBitrate, PublishSettings.JpegQuality, PublishSettings.NormalizeAudio);
        FileManifestWriter.WriteFileManifest(new FileInfo(Path.Combine(outputFolder, PublishManifestFileNames.FileManifestFilename)));

        if (tempFolder != null && Directory.Exists(tempFolder))
        {
            try { Directory.Delete(tempFolder, true); } catch (IOException) { }
        }

        return !Cancelled;
    }

    public void CreateTinCanDescriptor(bwMeta meta, string activityId, string tinCanLanguage, string folder = null)
    {
        XNamespace ns = "http://projecttincan.com/tincan.xsd";
        var project = meta?.Project;
        var activity = new XElement(ns + "activity",
            new XAttribute("id", activityId ?? string.Empty),
            new XAttribute("type", "http://adlnet.gov/expapi/activities/course"),
            new XElement(ns + "name", new XAttribute("lang", tinCanLanguage ?? string.Empty), project?.Title ?? string.Empty),
            new XElement(ns + "description", new XAttribute("lang", tinCanLanguage ?? string.Empty), project?.Title ?? string.Empty),
            new XElement(ns + "launch", new XAttribute("lang", tinCanLanguage ?? string.Empty), project?.TinCanLaunchUrl ?? string.Empty));
        var document = new XDocument(new XElement(ns + "tincan", new XElement(ns + "activities", activity)));
        SaveDescriptor(document, folder, "tincan.xml");
    }

    public void CreateCmi5Descriptor(bwMeta meta, string folder = null)
    {
        XNamespace ns = "https://w3id.org/xapi/profiles/cmi5/v1/CourseStructure.xsd";
        var project = meta?.Project;
        var language = PublishSettings?.Language?.ToString() ?? string.Empty;
        XElement LangString(string name, string text) =>
            new XElement(ns + name, new XElement(ns + "langstring", new XAttribute("lang", language), text ?? string.Empty));
        var document = new XDocument(new XElement(ns + "courseStructure",
            new XElement(ns + "course", new XAttribute("id", project?.Cmi5CourseIri ?? string.Empty),
                LangString("title", project?.Title), LangString("description", project?.Title)),
            new XElement(ns + "au", new XAttribute("id", project?.Cmi5AssignableUnitIri ?? string.Empty),
                LangString("title", project?.Title), LangString("description", project?.Title),
                new XElement(ns + "url", project?.Cmi5LaunchUrl ?? string.Empty))));
        SaveDescriptor(document, folder, "cmi5.xml");
    }

    #endregion

    private void SaveDescriptor(XDocument document, string folder, string fileName)
    {
        var directory = folder ?? outputFolder;
        Directory.CreateDirectory(directory);
        var path = Path.Combine(directory, fileName);
        document.Save(path);
        AddFile(path);
    }

    /// <summary>
    /// Writes the content object, the scripts, the texts and the text to embed into the player's data folder.
    /// </summary>
    private void WriteData()
    {
        var jsonSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore
        };
        var dataFolder = CreatePlayerDataOutputDirectory(outputFolder, "js");

        File.WriteAllText(Path.Combine(dataFolder, "data.json"), JsonConvert.SerializeObject(Content, jsonSettings));
        File.WriteAllText(Path.Combine(dataFolder, "texts.json"), JsonConvert.SerializeObject(texts, jsonSettings));
        File.WriteAllText(Path.Combine(dataFolder, "fonts.json"), JsonConvert.SerializeObject(new
        {
            Characters = textToEmbed.ToDictionary(pair => pair.Key, pair => new string(pair.Value.ToArray())),
            Ranges = rangesToEmbed.ToDictionary(pair => pair.Key, pair => pair.Value.Select(range => range.ToString()).ToArray()),
            Title = TitleTextToEmbed
        }, jsonSettings));

        var script = new StringBuilder();
        foreach (var function in globalJavaScript)
        {
            script.AppendLine(function);
        }

        foreach (var pair in javaScripts.Where(p => p.Value.Type == JavaScriptType.Triggers))
        {
            script.AppendLine($"window.Script_{pair.Key} = function() {{ {pair.Value.Script} }};");
        }

        File.WriteAllText(Path.Combine(dataFolder, "triggers.js"), script.ToString());
        File.WriteAllText(Path.Combine(dataFolder, "user.js"), string.Join(Environment.NewLine,
            javaScripts.Where(p => p.Value.Type == JavaScriptType.User)
                .Select(p => $"window.Script_{p.Key} = function() {{ {p.Value.Script} }};")));
    }

    /// <summary>
    /// Copies the files added from outside the output folder into the content folder.
    /// </summary>
    private void CopyFiles()
    {
        var root = Path.GetFullPath(outputFolder);
        foreach (var file in Files.ToList())
        {
            if (File.Exists(file) && !Path.GetFullPath(file).StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                CopyInto(file, ContentFolder);
            }
        }
    }

    private string CopyInto(string fullPath, string folder)
    {
        Directory.CreateDirectory(folder);
        var destination = Path.Combine(folder, Path.GetFileName(fullPath));
        if (!string.Equals(Path.GetFullPath(fullPath), Path.GetFullPath(destination), StringComparison.OrdinalIgnoreCase))
        {
            File.Copy(fullPath, destination, true);
        }

        AddFile(destination);
        return destination;
    }

    private static string StripTags(string html)
    {
        return string.IsNullOrEmpty(html) ? html : System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
    }
}
