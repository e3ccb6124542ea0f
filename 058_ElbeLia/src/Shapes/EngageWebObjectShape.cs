/*
 * Wraps a zipped interaction file as a second asset, tracked by Guid, next to the web object's own
 * asset, and publishes it as a web object. Initialize and UpdateInteraction zip the chosen file
 * into that asset. The asset Guid, next-slide text, button option and major/minor version are
 * saved through both XElement and SerializationInfo. At publish, CreateStageObjectDataInstance
 * copies support files into a per-shape folder and picks the page by major version,
 * InitializeStageObject sets the object type, and PublishTriggers moves the slide's next/prev
 * button actions onto client events. Majors of 2 or lower use the comm page, script and
 * integration.xml; higher majors use interaction.html, and 4 or more also get an HTML5 page.
 */
#region Namespaces

using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using static Zaldaren.StringExtensions;
using System.Xml.Linq;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using StringExtensions = Zaldaren.StringExtensions;

#endregion

namespace ElbeLia.Shapes;

/// <summary>
/// Marked serializable because the shape also round-trips through GetObjectData, SetObjectData and
/// the private SerializationInfo constructor, alongside the XElement path.
/// </summary>
[Serializable]
public sealed class EngageWebObjectShape : WebObjectShape, IEngageWebObjectShape
{
    #region LocalName

    /// <summary>
    /// Hides the base LocalName; XName returns this value, so this shape's XML element name differs
    /// from the plain web object's.
    /// </summary>
    public new const string LocalName = "engageWeb";

    protected override XName XName => LocalName;


    /// <summary>
    /// Default major for new shapes and also the dividing line: majors above it force AlwaysResume
    /// and turn on trigger rerouting in PublishTriggers.
    /// </summary>
    public const int SupportedEngageVersionMajor = 2;
    private const int Engage09VersionMajor = 2;
    private const int Engage13VersionMajor = 3;
    private const int Engage360VersionMajor = 4;
    /// <summary>
    /// From this major upward the published web object also gets an Html5Url.
    /// </summary>
    private const int EngageHtml5SupportVersionMajor = 4;
    private const string HtmlCommName = "engage_comm.html";
    private const string FlashHtmlFile = "interaction.html";
    private const string Html5HtmlFile = "interaction_html5.html";

    #endregion

    #region Fields

    private int engageVersionMajor = SupportedEngageVersionMajor;
    private int engageVersionMinor;
    /// <summary>
    /// Cache filled lazily by EngageAsset; it is reset to null whenever engageassetguid changes, so
    /// the next read looks the asset up again.
    /// </summary>
    private IAsset engageasset;
    private string nextslidestart = CaptureResources.Resources.NextStorylineSlide;
    private ShowNextSlideButtonOptions nextslidebuttonoption = ShowNextSlideButtonOptions.WhenComplete;
    /// <summary>
    /// Stays empty until an interaction asset is created; GetAssetGuids leaves it out while empty.
    /// </summary>
    private Guid engageassetguid = Guid.Empty;

    #endregion

    public EngageWebObjectShape()
    {
    }

    /// <summary>
    /// Copies the Guid but not the cached asset, so the copy resolves its own asset from its slide
    /// the first time EngageAsset is read.
    /// </summary>
    public EngageWebObjectShape(EngageWebObjectShape other, CopyOptions copyOptions) :
        base(other, copyOptions)
    {
        engageassetguid = other.engageassetguid;
        nextslidestart = other.nextslidestart;
        nextslidebuttonoption = other.nextslidebuttonoption;
        EngageVersionMajor = other.EngageVersionMajor;
        engageVersionMinor = other.engageVersionMinor;
    }

    public EngageWebObjectShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Initializes the base web object first, then zips the interaction file into the engage asset.
    /// </summary>
    public void Initialize(ISlideBase slide, string url,
        Size preferredSize, string interactionPath)
    {
        Initialize(slide, url, preferredSize);

        CreateEngageAsset(interactionPath);
    }

    public override bool AlwaysResume
    {
        // Majors above 2 always resume; for major 2 the base decides.
        get { return EngageVersionMajor > SupportedEngageVersionMajor || base.AlwaysResume; }
    }

    protected override Type LayerType
    {
        get { return typeof(EngageWebObjectLayer); }
    }

    protected override string DefaultName => CaptureResources.Resources.EngageInteraction;

    /// <summary>
    /// The getter ignores any stored name and always returns the localized default, while the
    /// setter still stores the value through the base.
    /// </summary>
    public override string Name
    {
        get { return DefaultName; }
        set { base.Name = value; }
    }

    public override string BaseIndexFileName => FlashHtmlFile;

    public int EngageVersionMajor
    {
        get { return engageVersionMajor; }
        set { engageVersionMajor = value; }
    }

    public int EngageVersionMinor
    {
        get { return engageVersionMinor; }
        set { engageVersionMinor = value; }
    }

    public string NextSlideText
    {
        get { return nextslidestart; }
        set
        {
            // History and the dirty flag change only on a real change, so setting the same text
            // adds no undo entry.
            if (nextslidestart != value)
            {
                AddHistory(CaptureResources.Resources.NextSlideStart);
                nextslidestart = value;
                MakeDirty();
            }
        }
    }

    public ShowNextSlideButtonOptions NextSlideButtonOption
    {
        get { return nextslidebuttonoption; }
        set
        {
            if (nextslidebuttonoption != value)
            {
                AddHistory(CaptureResources.Resources.NextSlideButton);
                nextslidebuttonoption = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Does nothing when the file is missing; otherwise installs a custom thumbnail, clears
    /// _thumbnaildirty and marks the slide dirty.
    /// </summary>
    public void UpdateThumbnail(string imagePath)
    {
        if (File.Exists(imagePath))
        {
            Thumbnail = ImageFromFile(imagePath);
            ThumbnailType = ThumbnailType.Custom;

            _thumbnaildirty = false;
            Slide.MakeDirty(true);
        }
    }

    /// <summary>
    /// Copying into a new Bitmap lets the file-backed image be disposed at the end of the using
    /// block, which releases the file, while the returned copy stays usable.
    /// </summary>
    private Image ImageFromFile(string newFile)
    {
        using (Image image = Image.FromFile(newFile))
        {
            return new Bitmap(image);
        }
    }

    /// <summary>
    /// Points the web object at the given path and marks the thumbnail as custom and not dirty.
    /// </summary>
    public void UpdateOutput(string path)
    {
        Url = path;
        _thumbnaildirty = false;
        ThumbnailType = ThumbnailType.Custom;
        MakeDirty();
    }

    public void UpdateInteraction(string interactionFile)
    {
        CreateEngageAsset(interactionFile);
        MakeDirty();
    }

    /// <summary>
    /// The base swaps the web object's own asset first. CloneAssets then re-creates the engage
    /// asset, which assigns a new Guid, so the comparison below uses the Guid as it stands after
    /// that call.
    /// </summary>
    public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
        base.UpdateAsset(oldAssetGuid, newAsset);

        CloneAssets();

        if (EngageAssetGuid == oldAssetGuid)
        {
            engageasset = newAsset;
            engageassetguid = newAsset.Guid;
        }
    }

    /// <summary>
    /// Sets Url to engage.html inside the unzipped web asset. It then unzips the engage asset and,
    /// if its top folder holds any files, rebuilds the engage asset from the first file
    /// Directory.GetFiles lists; subfolders are not searched.
    /// </summary>
    private void CloneAssets()
    {
        string folder = Asset.UnzipToTempFolder();
        Url = Path.Combine(folder, "engage.html");

        // Get the zip into temp folder
        string[] files = Directory.GetFiles(EngageAsset.UnzipToTempFolder());
        if (files.Length > 0)
        {
            UpdateInteraction(files[0]);
        }
    }

    /// <summary>
    /// Looks the asset up by Guid in the slide's assets; while there is no slide, no asset list or
    /// no match, it returns null and tries again on the next read.
    /// </summary>
    public IAsset EngageAsset
    {
        get
        {
            if (engageasset == null)
            {
                if (Slide?.Assets != null)
                {
                    engageasset = Slide.Assets.FindAsset(engageassetguid);
                }
            }
            return engageasset;
        }
    }

    public Guid EngageAssetGuid => engageassetguid;

    public override List<Guid> GetAssetGuids()
    {
        List<Guid> assets = base.GetAssetGuids();
        if (EngageAssetGuid != Guid.Empty)
        {
            assets.Add(EngageAssetGuid);
        }

        return assets;
    }

    /// <summary>
    /// Takes the new Guid and clears the cache so EngageAsset looks up the replacement on next
    /// access.
    /// </summary>
    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        base.ReplaceAsset(replacementAssetInfo);

        if (engageassetguid == replacementAssetInfo.OldAsset.Guid)
        {
            engageassetguid = replacementAssetInfo.NewAsset.Guid;
            engageasset = null;
        }
    }

    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);
        // Adds a weak reference for the engage Guid even when that Guid is still empty.
        calculator.AddWeakReference(this, engageassetguid);
    }

    /// <summary>
    /// Zips just the one interaction file, using its folder as the zip base, into a temp .zip,
    /// turns that into an asset and keeps its Guid. If zipping fails, the old Guid stays. The temp
    /// zip is deleted either way, and because zipFile is passed by ref, the delete uses whatever
    /// path Zip.ZipFiles left in it.
    /// </summary>
    private void CreateEngageAsset(string interactionPath)
    {
        DirectoryInfo tempPath = new DirectoryInfo(Path.GetDirectoryName(interactionPath));

        string[] files = { interactionPath };

        string zipFile = PathHelper.GetTempFileName(".zip");
        if (Zip.ZipFiles(files, ref zipFile, tempPath.FullName))
        {
            IAsset asset = Assets.CreateAsset(zipFile);
            engageassetguid = asset.Guid;
            engageasset = null;
        }

        if (File.Exists(zipFile))
        {
            File.Delete(zipFile);
        }
    }

    protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
    {
        bwObjectData o = base.CreateStageObjectDataInstance(e);

        // All folder and URL work is skipped when the web object has no asset.
        if (Asset != null)
        {
            // Dont save to "interaction" here, save to a folder for THIS web interaction
            // so the URL can be unique...
            string installedContentFolder = Path.Combine(e.Service.ContentFolder, "WebObjects");
            // Using UniqueKey as the folder name gives each shape its own folder, for example
            // ContentFolder/WebObjects/<UniqueKey>.
            string urlFolder = UniqueKey;
            string targetFolder = Path.Combine(installedContentFolder, urlFolder);

            // Support files are read from the installed content folder and written under the
            // output content folder.
            string contentFolder = e.Service.InstalledContentFolder;

            // For majors above 2 nothing is copied and filesAdded is empty, so no files are
            // registered.
            SaveSupportFiles(contentFolder, targetFolder, out string[] filesAdded);

            foreach (string filepath in filesAdded)
            {
                e.Service.AddFile(filepath);
            }

            // if the player hasn't got the "html" option...  we need to delete any interaction here...
            if ((e.Service.Parts & PlayerParts.Html) != PlayerParts.Html)
            {
                DeleteInteractionSwfs(targetFolder, e.Service);
            }

            if (e.StageObj is bwWebObject webObj)
            {
                // Strips a trailing page name so the page names below sit in the same folder, e.g.
                // "a/b/engage.html" becomes "a/b".
                string path = GetUrlFolder(webObj.Url);
                // Majors up to 2 load the comm page; higher majors load interaction.html, and
                // majors of 4 or more also set the HTML5 page.
                if (EngageVersionMajor <= 2)
                {
                    webObj.Url = path + "/engage_comm.html";
                }
                else
                {
                    webObj.Url = path + "/" + "interaction.html";

                    // Support both flash and html 5 for EngageOne
                    if (EngageVersionMajor >= EngageHtml5SupportVersionMajor)
                    {
                        webObj.Html5Url = path + "/" + "interaction_html5.html";
                    }
                }
            }
        }

        return o;
    }

    private void DeleteInteractionSwfs(string webObjectFolder, IPlayerService service)
    {
        if (Directory.Exists(webObjectFolder))
        {
            // The list is built with ToArray before any delete, so removing files does not disturb
            // the enumeration.
            string[] swfs = Directory.EnumerateFiles(webObjectFolder, "*.swf", SearchOption.AllDirectories).ToArray();
            foreach (string swf in swfs)
            {
                FileHelper.TryDelete(swf);
                service.Files.Remove(swf);
            }
        }
    }

    /// <summary>
    /// Drops the last segment only when ".htm" appears after the last slash: "x/y/page.html"
    /// becomes "x/y", while "x/y" comes back unchanged.
    /// </summary>
    private string GetUrlFolder(string url)
    {
        int lastSlash = url.LastIndexOf("/", StringComparison.Ordinal);
        if (url.LastIndexOf(".htm", StringComparison.Ordinal) > lastSlash)
        {
            url = url.Substring(0, lastSlash);
        }

        return url;
    }

    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);

        if (args.StageObject is bwWebObject webObj)
        {
            // Major 2 maps to engage09, and majors 3 and 4 both map to engage13; any other major
            // keeps the type the base set.
            switch (EngageVersionMajor)
            {
                case Engage09VersionMajor:
                    webObj.ObjectType = eWebObjectType.engage09;
                    break;
                case Engage13VersionMajor:
                case Engage360VersionMajor:
                    webObj.ObjectType = eWebObjectType.engage13;
                    break;
            }
        }
    }

    protected override void PublishTriggers(IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
    {
        base.PublishTriggers(service, stageObj, slide);

        //NOTE: If video display mode is NOT normal...skip as next/prev is hidden..

        if (EngageVersionMajor > SupportedEngageVersionMajor && VideoDisplayMode == VideoDisplayMode.InSlide)
        {
            // Next slide from Storyline/Engage13
            if (stageObj is bwWebObject webObj)
            {
                // The slide's next-button group is emptied and given a single action that raises a
                // NextSlide client event on this web object, keyed by UniqueKey. The group's
                // original actions move onto a NextSlide client event added to the web object.
                bwActionGroup nextslideAction
                    = TriggerPublish.FindActionGroup(slide, "ActGrpOnNextButtonClick");

                if (nextslideAction != null)
                {
                    //Clear it...
                    bwActionList actions = nextslideAction.Actions;
                    // Actions are detached before AddAction so the group ends up holding only the
                    // trigger action; the old list survives in the local variable.
                    nextslideAction.Actions = null;

                    nextslideAction.AddAction(new bwActTriggerWebObjectClientEvent("NextSlide",
                        new bwValueRef(eValueType.str, UniqueKey)));

                    bwEvtClientEvent ev = new bwEvtClientEvent("NextSlide")
                    {
                        Actions = actions
                    };

                    webObj.AddEvent(ev);
                }

                // The same rerouting applies to the previous button, using PrevSlide.
                bwActionGroup prevslideAction
                    = TriggerPublish.FindActionGroup(slide, "ActGrpOnPrevButtonClick");

                if (prevslideAction != null)
                {
                    //Clear it...
                    bwActionList actions = prevslideAction.Actions;
                    prevslideAction.Actions = null;

                    prevslideAction.AddAction(new bwActTriggerWebObjectClientEvent("PrevSlide",
                        new bwValueRef(eValueType.str, UniqueKey)));

                    bwEvtClientEvent ev = new bwEvtClientEvent("PrevSlide")
                    {
                        Actions = actions
                    };

                    webObj.AddEvent(ev);
                }
            }
        }
    }

    /// <summary>
    /// Returns "#ffffff" unless scheme.xml exists in the folder and the root has a bg child. In
    /// that case the first bg's text with "0x" turned into "#" is used, e.g. 0x336699 becomes
    /// #336699.
    /// </summary>
    private string GetColorString(string contentDirPath)
    {
        string schemePath = Path.Combine(contentDirPath, "scheme.xml");
        string colorString = "#ffffff";
        if (File.Exists(schemePath))
        {
            XmlDocument schemeDoc = new XmlDocument();
            schemeDoc.Load(schemePath);
            foreach (XmlNode node in schemeDoc.DocumentElement.ChildNodes)
            {
                if (node.Name == "bg")
                {
                    colorString = node.InnerText.Replace("0x", "#");
                    break;
                }
            }
        }

        return colorString;
    }

    private void SaveSupportFiles(string contentfolder, string targetfolder, out string[] filesAdded)
    {
        // Majors above 2 need no support files, so the method returns an empty list.
        if (EngageVersionMajor > 2)
        {
            filesAdded = Array.Empty<string>();
            return;
        }

        // Collects the file paths written, which callers register with the player service; the
        // four entries are the swf, js, HTML and integration.xml paths.
        List<string> foldersAdded = new List<string>();

        //Copy the HTML file
        string cHTMLPath = Path.Combine(contentfolder, HtmlCommName);
        string tHTMLPath = Path.Combine(targetfolder, HtmlCommName);

        //Copy the comm swf file
        string swfFilename = "engage_comm.swf";
        string cSwfPath = Path.Combine(contentfolder, swfFilename);
        string tSwfPath = Path.Combine(targetfolder, swfFilename);

        //if the directory doesn't exist, create it...
        if (!Directory.Exists(targetfolder))
        {
            Directory.CreateDirectory(targetfolder);
        }

        // Existing files in the target are overwritten.
        File.Copy(cSwfPath, tSwfPath, true);
        foldersAdded.Add(tSwfPath);

        //Copy the js file
        string jsFilename = "engage_comm.js";
        string cJSPath = Path.Combine(contentfolder, jsFilename);
        string tJSFolder = Path.Combine(targetfolder, "engage_content");
        string tJSPath = Path.Combine(tJSFolder, jsFilename);

        //if the directory doesn't exist, create it...
        if (!Directory.Exists(tJSFolder))
        {
            Directory.CreateDirectory(tJSFolder);
        }

        File.Copy(cJSPath, tJSPath, true);
        foldersAdded.Add(tJSPath);

        //replace dynamic things
        string swfcolorstring = GetColorString(tJSFolder);

        //__BG_COLOR__
        Hashtable htReplacements = new Hashtable();
        htReplacements.Add("__BG_COLOR__", swfcolorstring);

        // Copies the comm page with __BG_COLOR__ replaced by the colour found above.
        Html.CopyFile(cHTMLPath, tHTMLPath, htReplacements);
        foldersAdded.Add(tHTMLPath);

        /** Save the integration.xml file
         * NOTE: The player must know where to find it, so it can NOT be in the assets directory
         */
        string integrationFilename = "integration.xml";
        string integrationPath = Path.Combine(targetfolder, integrationFilename);

        SaveIntegrationXml(integrationPath);
        foldersAdded.Add(integrationPath);

        filesAdded = foldersAdded.ToArray();
    }

    /// <summary>
    /// Writes an integration root holding devicefont enabled="true" and a nextslide element with
    /// enabled, text and show attributes.
    /// </summary>
    private void SaveIntegrationXml(string path)
    {
        XmlDocument doc = new XmlDocument();
        XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", null, null);
        doc.AppendChild(dec);

        XmlElement n_integration = doc.CreateElement("integration");
        doc.AppendChild(n_integration);

        XmlElement n_devicefont = doc.CreateElement("devicefont");
        XmlAttribute attr_d_enabled = doc.CreateAttribute("enabled");
        attr_d_enabled.Value = "true";
        n_devicefont.Attributes.Append(attr_d_enabled);
        n_integration.AppendChild(n_devicefont);

        XmlElement n_nextslide = doc.CreateElement("nextslide");
        XmlAttribute attr_enabled = doc.CreateAttribute("enabled");
        // Enabled is false only for Never; Always and WhenComplete both give true.
        attr_enabled.Value = NextSlideButtonOption == ShowNextSlideButtonOptions.Never ? "false" : "true";
        n_nextslide.Attributes.Append(attr_enabled);

        XmlAttribute attr_text = doc.CreateAttribute("text");
        attr_text.Value = NextSlideText;
        n_nextslide.Attributes.Append(attr_text);

        XmlAttribute attr_show = doc.CreateAttribute("show");
        // Maps Always, Never and WhenComplete to always, never and complete; any other value
        // leaves show as an empty string.
        switch (NextSlideButtonOption)
        {
            case ShowNextSlideButtonOptions.Always:
                attr_show.Value = "always";
                break;
            case ShowNextSlideButtonOptions.Never:
                attr_show.Value = "never";
                break;
            case ShowNextSlideButtonOptions.WhenComplete:
                attr_show.Value = "complete";
                break;
        }

        n_nextslide.Attributes.Append(attr_show);
        n_integration.AppendChild(n_nextslide);

        doc.Save(path);
    }

    /// <summary>
    /// For majors above 2 the URL comes back unchanged. Otherwise engage.html is renamed to the
    /// comm page; if the result still does not end with it, the comm page is appended with
    /// Path.Combine for rooted paths, or after a "/" otherwise, e.g. "folder" becomes
    /// "folder/engage_comm.html".
    /// </summary>
    private string GetCommUrl(string baseUrl)
    {
        if (EngageVersionMajor > 2)
        {
            return baseUrl;
        }

        string path = baseUrl.Replace("engage.html", HtmlCommName);

        if (path.EndsWith(HtmlCommName, StringComparison.OrdinalIgnoreCase) == false)
        {
            //if there is a rooted path make sure the end of base url has a slash at the end before combining
            if (Path.IsPathRooted(baseUrl))
            {
                path = Path.Combine(path, HtmlCommName);
            }
            else
            {
                if (path.EndsWith("/") == false)
                {
                    path += "/";
                }

                path += HtmlCommName;
            }
        }

        return path;
    }

    public override string GetUrlForPreview(out string folderToDelete)
    {
        // FlashHtmlFile is appended only for newer versions, so their preview opens
        // interaction.html directly; older versions pass the folder on to the comm page.
        string baseUrl = EngageVersionMajor > 2
            ? Path.Combine(base.GetUrlForPreview(out folderToDelete), FlashHtmlFile)
            : base.GetUrlForPreview(out folderToDelete);

        // For majors of 2 or lower this yields the comm page URL inside the preview folder.
        string path = GetCommUrl(baseUrl);

        // Preview support files come from the content folder beside the entry assembly.
        string contentfolder =
            Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), "content");

        // Removing the comm page name leaves its folder, which receives the support files; for
        // majors above 2 SaveSupportFiles copies nothing.
        string targetfolder = path.Replace(HtmlCommName, "");
        SaveSupportFiles(contentfolder, targetfolder, out var filesAdded);

        return path;
    }

    /// <summary>
    /// Every read of the thumbnail clears _thumbnaildirty.
    /// </summary>
    public override Image Thumbnail
    {
        get
        {
            _thumbnaildirty = false;
            return base.Thumbnail;
        }
        set { base.Thumbnail = value; }
    }

    /// <summary>
    /// Writes an engage child using the same attribute names ReadXElement expects, and registers
    /// the engage Guid as a media reference.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xel = base.CreateXElement(writer);

        xel.Add(new XElement("engage",
            new XAttribute("assetG", engageassetguid),
            new XAttribute("nextSldStart", nextslidestart),
            EnumValue.ToXAttribute("btnOpt", nextslidebuttonoption),
            new XAttribute("enVerMajor", engageVersionMajor),
            new XAttribute("enVerMinor", engageVersionMinor)
        ));

        writer.AddMediaReference(engageassetguid);

        return xel;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        XElement xel = xelement.Element("engage");

        // The engage element and its assetG, nextSldStart and btnOpt attributes are read
        // unconditionally.
        engageassetguid = (Guid) xel.Attribute("assetG");
        nextslidestart = (string) xel.Attribute("nextSldStart");
        nextslidebuttonoption = xel.Attribute<ShowNextSlideButtonOptions>("btnOpt");
        // The version attributes are optional; when one is absent, its field keeps its current
        // value, which is 2 for the major and 0 for the minor on a new instance.
        if (xel.HasAttribute("enVerMajor"))
        {
            engageVersionMajor = (int) xel.Attribute("enVerMajor");
        }

        if (xel.HasAttribute("enVerMinor"))
        {
            engageVersionMinor = (int) xel.Attribute("enVerMinor");
        }
    }

    private EngageWebObjectShape(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <summary>
    /// These keys must match the ones SetObjectData checks.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("engageassetguid", engageassetguid);
        info.AddValue("nextslidestart", nextslidestart);
        info.AddValue("nextslidebuttonoption", nextslidebuttonoption);
        info.AddValue("engageVersionMajor", engageVersionMajor);
        info.AddValue("engageVersionMinor", engageVersionMinor);
    }

    /// <summary>
    /// Each entry goes to the first matcher that claims it, with the base tried first; names nobody
    /// recognizes return false.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (entry.GetGuid(c, "engageassetguid", ref engageassetguid))
        {
            return true;
        }

        if (entry.GetString(c, "nextslidestart", ref nextslidestart))
        {
            return true;
        }

        if (entry.GetInt32(c, "engageVersionMajor", ref engageVersionMajor))
        {
            return true;
        }

        if (entry.GetInt32(c, "engageVersionMinor", ref engageVersionMinor))
        {
            return true;
        }

        //Must add these 2 lines since ShowNextSlideButtonOptions is an enum
        object value;
        if ((value = entry.GetValue("nextslidebuttonoption")) != null)
        {
            // The stored boxed value is cast straight to the enum.
            nextslidebuttonoption = (ShowNextSlideButtonOptions) value;
            return true;
        }

        return false;
    }

    /// <summary>
    /// OnClick, OnDoubleClick and OnRightClick, compared ignoring case, are never offered; any
    /// other event id is left to the base.
    /// </summary>
    public override bool SupportsEvent(string eventId)
    {
        if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0)
        {
            return false;
        }

        if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0)
        {
            return false;
        }

        if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0)
        {
            return false;
        }

        return base.SupportsEvent(eventId);
    }
}
