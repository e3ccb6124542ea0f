/*
 * Keeps the application's per-user settings, most of them as named values in a workspace store
 * that are read through GetSetting with a default and written through SetSetting. Four properties
 * go through setting wrappers that the constructor chains from the same workspace keys onto
 * options monitors and a settings updater, and CheckForUpdates lives in the registry. The
 * constructor builds those wrappers. Outside design mode it then hooks assembly resolution and
 * shutdown, creates the data folder, opens the store and refreshes the Word template; OnShutdown
 * later disposes the store. Directory properties fall back to a default folder when the stored one
 * no longer exists, and a named global mutex tells whether this process is the first instance.
 */
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;
using Zaldaren.Windows.Forms.Configuration;
using Zaldaren.Windows.Forms.Configuration.PropertyWrappers;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Xml;
using Microsoft.Extensions.Options;
using System;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Zaldaren.Windows.Forms;

public sealed class EnvironmentSettings : IEnvironmentSettings, ISettingPersistence
{
    #region General settings

    /// <summary>
    /// Key under which UUID is persisted once an id has been generated.
    /// </summary>
    private const string SettingNameUuId = "uuid";

    #endregion

    #region SdlInterop Settings

    /// <summary>
    /// Names of the stored values; most are keys in the workspace store, while
    /// SettingNameCheckUpdates names a registry value.
    /// </summary>
    private const string SettingNameProjectBrowseDir = "projectbrowsedir";
    private const string SettingsNameProjectDir = "projectdir";
    private const string SettingNameTemplateDir = "templatedir";
    private const string SettingNameZipDir = "zipdir";
    private const string SettingNameClosedCaptionsDir = "closedcaptionsdir";
    private const string SettingNamePictureDir = "picturedir";
    private const string SettingNamePictureViewMode = "pictureviewmode";
    private const string SettingNameMovieDir = "moviedir";
    private const string SettingNameExportDir = "exportdir";
    private const string SettingNameSoundDir = "sounddir";
    private const string SettingNamePptDir = "pptdir";
    private const string SettingNameQuizmakerDir = "quizmakerdir";
    private const string SettingNameEngageDir = "engagedir";
    private const string SettingNameSoundFilterIndex = "soundfilterindex";
    private const string SettingNameTeamMediaLastDirectory = "teammedialastdirectory";
    private const string SettingNameTeamMediaSortMode = "teammediasortmode";
    private const string SettingNameTeamMediaFilterImage = "teammediafilterimage";
    private const string SettingNameTeamMediaFilterVector = "teammediafiltervector";
    private const string SettingNameTeamMediaFilterVideo = "teammediafiltervideo";
    private const string SettingNameWarnRenameBuiltInShapeState = "warnrenamebuiltinshapestate";
    private const string SettingNameWarnUnsupportedMp4Codec = "warnunsupportedmp4codec";
    private const string SettingNameWarnUpdateTranslationCaptions = "warnupdatetranslationcaptions";
    private const string SettingNameConfirmFileAssociations = "confirmfileassociations";
    private const string SettingNameCheckUpdates = "CheckUpdates";
    private const string SettingNameAutoRecover = "autorecover";
    private const string SettingNameAutoRecoverMinutes = "autorecoverminutes";
    private const string SettingNameNewProjectsUseUpgradedText = "newprojectsuseupgradedtext";
    private const string SettingNameInAppNotificationsEnabled = "inappnotificationsenabled";

    /// <summary>
    /// Value AutoRecoverMinutes reports when nothing is stored.
    /// </summary>
    private const int DefaultAutoRecoverMinutes = 10;

    #endregion

    /// <summary>
    /// A plain WorkspaceStore in design mode, otherwise the one from the factory; null after
    /// OnShutdown has run.
    /// </summary>
    private IWorkspaceStore store;
    /// <summary>
    /// Set by CheckIfFirstInstance from the mutex's createdNew result; false until that has run.
    /// </summary>
    private bool firstinstance;
    /// <summary>
    /// Null means the first-instance check has not created a mutex yet, which IsFirstInstance uses
    /// to run the check lazily; once set, the mutex is held for the object's life.
    /// </summary>
    private Mutex mutex;
    /// <summary>
    /// Candidate id made per object; UUID stores it only when no id has been saved yet.
    /// </summary>
    private readonly Guid uuid = Guid.NewGuid();
    /// <summary>
    /// Kept in memory only; DefaultWindowState never writes it to the store.
    /// </summary>
    private FormWindowState defaultwindowstate = FormWindowState.Maximized;
    private readonly IFileEnvironmentSettings fileEnvironmentSettings;
    private readonly IOptionsMonitor<GeneralSettings> generalSettings;
    private readonly IOptionsMonitor<AuthoringSettings> authoringSettings;
    private readonly ISettingsUpdater settingsUpdater;
    private readonly ISettingProperty<bool> autoRecover;
    private readonly ISettingProperty<int> autoRecoverMinutes;
    private readonly ISettingProperty<bool> inAppNotificationsEnabled;
    private readonly ISettingProperty<bool> newProjectsUseUpgradedText;

    /// <summary>
    /// The three optional dependencies are stored as given, even when null, and the setting
    /// wrappers are built before any store exists; in design mode the constructor stops right after
    /// making a plain store.
    /// </summary>
    public EnvironmentSettings(
        IFileEnvironmentSettings fileEnvironmentSettings,
        IWorkspaceStoreFactory workspaceStoreFactory,
        IBuildConfiguration buildConfiguration,
        IOptionsMonitor<GeneralSettings>? generalSettings = null,
        IOptionsMonitor<AuthoringSettings>? authoringSettings = null,
        ISettingsUpdater? settingsUpdater = null)
    {
        this.fileEnvironmentSettings = fileEnvironmentSettings;
        this.generalSettings = generalSettings!;
        this.authoringSettings = authoringSettings!;
        this.settingsUpdater = settingsUpdater!;

        // AutoRecover defaults to true, and a change to it or to the interval raises
        // AutoRecoverSettingsChanged through the post-set action.
        autoRecover = GetGeneralSettingProperty(SettingNameAutoRecover,
                                                true,
                                                gs => gs.AutoRecover,
                                                () => OnAutoRecoverSettingsChanged(EventArgs.Empty));

        autoRecoverMinutes = GetGeneralSettingProperty(SettingNameAutoRecoverMinutes,
                                                       DefaultAutoRecoverMinutes,
                                                       gs => gs.AutoRecoverMinutes,
                                                       () => OnAutoRecoverSettingsChanged(EventArgs.Empty));

        // Settings with nothing to do after a set go through the shorter overload, which supplies
        // a no-op action.
        inAppNotificationsEnabled = GetGeneralSettingProperty(SettingNameInAppNotificationsEnabled,
                                                              true,
                                                              gs => gs.InAppNotificationsEnabled);

        // Comes from AuthoringSettings rather than GeneralSettings, also defaulting to true.
        newProjectsUseUpgradedText = GetAuthoringSettingProperty(SettingNameNewProjectsUseUpgradedText,
                                                                 true,
                                                                 authSetting => authSetting.NewProjectsUseUpgradedText);

        // In the designer none of the later steps run: no resolve or shutdown handlers, no data
        // folder and no template copy.
        if(IDE.DesignMode)
        {
            store = new WorkspaceStore();
            return;
        }

        // Lets assemblies placed beside the entry executable load on demand; see
        // CurrentDomain_AssemblyResolve.
        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

        // Names the constructing thread only when it has no name yet, leaving an existing name
        // untouched.
        if(string.IsNullOrEmpty(Thread.CurrentThread.Name))
            Thread.CurrentThread.Name = "Main";

        //See: http://weblogs.asp.net/fmarguerie/archive/2008/01/02/closing-shutting-down-an-asp-net-application.aspx
        //See: http://blogs.msdn.com/b/tess/archive/2006/02/15/net-hosting-and-appdomain-unload-notifications.aspx
        try
        {
            // Both events go to OnShutdown, so it can run twice; it copes because it clears store
            // after disposing it.
            AppDomain.CurrentDomain.ProcessExit += OnShutdown;
            AppDomain.CurrentDomain.DomainUnload += OnShutdown;
        }
        catch(Exception)
        {
            //This can happen if the CLR doesn't have SecurityPermissionFlag.ControlAppDomain permissions
            //Let's just swallow it, it's not terrible. More info: http://msdn.microsoft.com/en-us/library/system.appdomain.domainunload.aspx
        }

        // The versioned application data folder is created before the workspace store is made from
        // WorkspaceFilePath.
        string tempPath = fileEnvironmentSettings.ChannelVersionedProductApplicationData;
        if(!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }
        store = workspaceStoreFactory.Create(fileEnvironmentSettings.WorkspaceFilePath);
        // Runs once the store exists; it touches only the template files.
        CopyOpenXmlTemplateIfMissing();
    }

        /// <summary>
        /// Base of every wrapped setting: a property over one workspace key and its default, bound
        /// to this object.
        /// </summary>
        private ISettingProperty<TProperty> GetLegacySettingProperty<TProperty>(
        string propertyKey,
        TProperty defaultValue)
        => WorkspaceSettingProperties.FromWorkspace(this, propertyKey, defaultValue);

    /// <summary>
    /// Overload for settings with nothing to do after a set; it passes an empty action.
    /// </summary>
    private ISettingProperty<TProperty> GetGeneralSettingProperty<TProperty>(
    string propertyKey,
    TProperty defaultValue,
    Expression<Func<GeneralSettings, TProperty>> propertySelector) => GetGeneralSettingProperty(propertyKey, defaultValue, propertySelector, () => { });

    /// <summary>
    /// Supplies gs with { }, a with-expression that yields a shallow copy of the GeneralSettings
    /// record, as the copier the chain uses for this settings type.
    /// </summary>
    private ISettingProperty<TProperty> GetGeneralSettingProperty<TProperty>(
            string propertyKey,
            TProperty defaultValue,
            Expression<Func<GeneralSettings, TProperty>> propertySelector,
            Action postSet) => GetModernSettingProperty(propertyKey,
                                       defaultValue,
                                       generalSettings,
                                       propertySelector,
                                       gs => gs with { },
                                       postSet);

    /// <summary>
    /// Same chain as the general version but over AuthoringSettings, with no post-set action.
    /// </summary>
    private ISettingProperty<TProperty> GetAuthoringSettingProperty<TProperty>(
        string propertyKey,
        TProperty defaultValue,
        Expression<Func<AuthoringSettings, TProperty>> propertySelector)
        => GetModernSettingProperty(propertyKey,
                                    defaultValue,
                                    authoringSettings,
                                    propertySelector,
                                    authSettings => authSettings with { },
                                    () => { });

    /// <summary>
    /// Starts from the workspace property and applies Modernize, then AfterSetting with postSet,
    /// then SkipSettingEqualValue, each to the result of the previous call; the last result is
    /// returned. The where clause requires TSettings to be a reference type with a parameterless
    /// constructor.
    /// </summary>
    private ISettingProperty<TProperty> GetModernSettingProperty<TProperty, TSettings>(
        string propertyKey,
        TProperty defaultValue,
        IOptionsMonitor<TSettings> settingsMonitor,
        Expression<Func<TSettings, TProperty>> propertySelector,
        Func<TSettings, TSettings> settingsCopier,
        Action postSet)
        where TSettings : class, new()
        => GetLegacySettingProperty(propertyKey, defaultValue)
                .Modernize(settingsMonitor,
                           settingsUpdater,
                           propertySelector,
                           settingsCopier)
                .AfterSetting(postSet)
                .SkipSettingEqualValue();

    /// <summary>
    /// Turns the four don't-show-again prompts back on; true is also each one's default when
    /// nothing is stored.
    /// </summary>
    public void ResetDontShowAgainPrompts()
    {
        ConfirmFileAssociations = true;
        WarnUnsupportedMp4Codec = true;
        WarnRenameBuiltInShapeState = true;
        WarnUpdateTranslationCaptions = true;
    }

    public T GetSetting<T>(string name, T defaultValue)
    {
        // The stored object is cast to T, so a value saved as another type throws
        // InvalidCastException, and a stored null with a value type T throws as well.
        return (T)Store[name, defaultValue];
    }

    public void SetSetting(string name, object value)
    {
        Store[name] = value;
    }

    public void SetSetting<T>(string key, T value)
    {
        // Boxes the value and forwards it to the object overload, so both overloads write the same
        // store entry.
        SetSetting(key, (object)value);
    }

    public Guid UUID
    {
        get
        {
            //We have to do a null check because this key didn't always exist. If it doesn'tm you'll get a Guid.Empty result.
            var uuid = GetSetting(SettingNameUuId, Guid.Empty);
            // Guid.Empty means no id is stored yet, or an empty one was; either way this object's
            // candidate id is saved and returned, so later reads get the stored id.
            if (uuid == Guid.Empty)
            {
                uuid = this.uuid;
                SetSetting(SettingNameUuId, uuid);
            }

            return uuid;
        }
    }

    public IWorkspaceStore Store
    {
        get
        {
            return store;
        }
    }

    public bool IsFirstInstance
    {
        get
        {
            // Runs the mutex check on first read and empties the temp directory if this is the
            // first instance; if the check failed before creating the mutex, the next read tries
            // again.
            if (mutex == null)
                CheckIfFirstInstance(true);
            return firstinstance;
        }
    }

    /// <summary>
    /// Each call creates a new named mutex and overwrites both mutex and firstinstance with its
    /// result.
    /// </summary>
    public void CheckIfFirstInstance(bool emptyFolder = true)
    {
        try
        {
            var mutexSecurity = new MutexSecurity();
            // Grants full control to the Everyone group so processes of other users can open the
            // same global mutex.
            var mutexAccessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                      MutexRights.FullControl,
                                                      AccessControlType.Allow);
            mutexSecurity.SetAccessRule(mutexAccessRule);

            // The Global prefix makes the name visible across sessions, and createdNew is true
            // only when no mutex of that name existed yet, which marks the first instance. Because
            // the name is built from ApplicationTitle, different entry assemblies get different
            // mutexes.
            mutex = new Mutex(initiallyOwned: true,
                              name: "Global\\" + ApplicationTitle,
                              createdNew: out firstinstance,
                              mutexSecurity: mutexSecurity);

            // Clears the temp directory only when this process created the mutex and the caller
            // asked for it. Any failure in the try block is swallowed, and IsFirstInstance then
            // reports whatever firstinstance holds.
            if (firstinstance & emptyFolder)
            {
                DirectoryUtils.TryEmptyDirectory(fileEnvironmentSettings.TempDirectory);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The installed files shared by the programs (Common Program Files\Zaldaren).
    /// </summary>
    public string SharedProgramFiles =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Zaldaren");

    public string ApplicationTitle
    {
        get
        {
            // The title also names the mutex in CheckIfFirstInstance; outside design mode it is
            // the entry assembly's simple name, without version or culture.
            if(IDE.DesignMode)
            {
                return string.Empty;
            }

            return AssemblyEx.GetEntryAssembly().GetName().Name!;
        }
    }

    public string ProjectOpenFilter
    {
        get
        {
            // The project dialog filters and extensions are looked up in StockResources by key,
            // while most filters below come from the generated Resources class.
            return StockResources.GetString("ProjectOpenFilter");
        }
    }

    public string ProjectSaveFilter
    {
        get
        {
            return StockResources.GetString("ProjectSaveFilter");
        }
    }

    public string DefaultExt
    {
        get
        {
            return StockResources.GetString("DefaultExt");
        }
    }

    public string DefaultTemplateExt
    {
        get
        {
            return StockResources.GetString("DefaultTemplateExt");
        }
    }

    public string PictureOpenFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.PictureOpenFilterWithSvg;
        }
    }

    public string RasterImageOpenFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.PictureOpenFilter;
        }
    }

    public string VectorImageOpenFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.VectorImageOpenFilter;
        }
    }

    public string PictureSaveFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.PictureSaveFilter;
        }
    }

    public string ClosedCaptionsOpenFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.ClosedCaptionOpenFilter;
        }
    }

    public string ClosedCaptionsExportFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.ClosedCaptionsExportFilter;
        }
    }

    public string MovieOpenFilter
    {
        get
        {
            return StockResources.GetString("movieopenfilter");
        }
    }

    public int MovieOpenFilterDefaultIndex
    {
        get
        {
            return 2;
        }
    }

    public string MovieOpenFilterWithoutFlash
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.MovieOpenFilterWithWebM;
        }
    }

    public string SoundOpenFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.SoundOpenFilter;
        }
    }

    public string SoundExportFilter
    {
        get
        {
            return global::Zaldaren.Resources.Properties.Resources.SoundExportFilter;
        }
    }

    public string ProjectBrowseDirectory
    {
        get
        {
            // The stored folder is used only if it still exists; otherwise the default project
            // directory is returned, and the stale value stays stored until the setter runs.
            string path = GetSetting(SettingNameProjectBrowseDir, fileEnvironmentSettings.DefaultProjectDirectory);
            if(Directory.Exists(path))
            {
                return path;
            }
            return fileEnvironmentSettings.DefaultProjectDirectory;
        }
        set { SetSetting(SettingNameProjectBrowseDir, value); }
    }

    public string ProjectDirectory
    {
        get
        {
            // Unlike ProjectBrowseDirectory, the stored path is returned without checking that it
            // exists.
            return GetSetting(SettingsNameProjectDir, fileEnvironmentSettings.DefaultProjectDirectory);
        }
        set { SetSetting(SettingsNameProjectDir, value); }
    }

    public string TemplateDirectory
    {
        get
        {
            // The default is the template folder name under the default project directory; the
            // folder is neither checked nor created here.
            return GetSetting(SettingNameTemplateDir, Path.Combine(fileEnvironmentSettings.DefaultProjectDirectory,
                                                                   StockResources.GetString("TemplateFolderName")));
        }
        set
        {
            SetSetting(SettingNameTemplateDir, value);
        }
    }

    public string ZipDirectory
    {
        get
        {
            // The default is read once, so the value passed to GetSetting and the fallback
            // returned below are the same.
            string folderLocation = ProjectFolder.Location;
            string folder = GetSetting(SettingNameZipDir, folderLocation);
            if(Directory.Exists(folder))
            {
                return folder;
            }
            return folderLocation;
        }
        set { SetSetting(SettingNameZipDir, value); }
    }

    public string ClosedCaptionsDirectory
    {
        get
        {
            string defaultFolder = ProjectFolder.Location;
            string folder = GetSetting(SettingNameClosedCaptionsDir, defaultFolder);
            if(Directory.Exists(folder))
            {
                return folder;
            }
            return defaultFolder;
        }
        set { SetSetting(SettingNameClosedCaptionsDir, value); }
    }

    public string PictureDirectory
    {
        get
        {
            // Defaults to the user's Pictures folder; the movie, export, sound and other media
            // folders below default to the Documents folder instead.
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            string folder = GetSetting(SettingNamePictureDir, defaultFolder);
            if(Directory.Exists(folder))
            {
                return folder;
            }
            return defaultFolder;
        }
        set { SetSetting(SettingNamePictureDir, value); }
    }

    public ViewMode PictureViewMode
    {
        get
        {
            return GetSetting(SettingNamePictureViewMode, ViewMode.List);
        }
        set
        {
            SetSetting(SettingNamePictureViewMode, value);
        }
    }

    public string MovieDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNameMovieDir, defaultFolder);
            if(Directory.Exists(folder))
            {
                return folder;
            }
            return defaultFolder;
        }
        set { SetSetting(SettingNameMovieDir, value); }
    }

    public string ExportDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNameExportDir, defaultFolder);
            if(Directory.Exists(folder))
            {
                return folder;
            }
            return defaultFolder;
        }
        set { SetSetting(SettingNameExportDir, value); }
    }

    public string SoundDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNameSoundDir, defaultFolder);
            // Same fallback as above, written as a negated check: a missing stored folder yields
            // the Documents folder.
            if(!Directory.Exists(folder))
                return defaultFolder;
            return folder;
        }
        set { SetSetting(SettingNameSoundDir, value); }
    }

    public string PowerPointDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNamePptDir, defaultFolder);
            if(!Directory.Exists(folder))
                return defaultFolder;
            return folder;
        }
        set { SetSetting(SettingNamePptDir, value); }
    }

    public string QuizmakerDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNameQuizmakerDir, defaultFolder);
            if(!Directory.Exists(folder))
                return defaultFolder;
            return folder;
        }
        set { SetSetting(SettingNameQuizmakerDir, value); }
    }

    public string EngageDirectory
    {
        get
        {
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string folder = GetSetting(SettingNameEngageDir, defaultFolder);
            if(!Directory.Exists(folder))
                return defaultFolder;
            return folder;
        }
        set { SetSetting(SettingNameEngageDir, value); }
    }

    public int SoundFilterIndex
    {
        get { return GetSetting(SettingNameSoundFilterIndex, 1); }
        set { SetSetting(SettingNameSoundFilterIndex, value); }
    }

    /// <summary>The id of the team media folder the media library browser showed last (empty: none yet).</summary>
    public string TeamMediaLastDirectory
    {
        get { return GetSetting(SettingNameTeamMediaLastDirectory, string.Empty); }
        set { SetSetting(SettingNameTeamMediaLastDirectory, value); }
    }

    /// <summary>The media library browser's sort order (a CompareModes value).</summary>
    public int TeamMediaSortMode
    {
        get { return GetSetting(SettingNameTeamMediaSortMode, 0); }
        set { SetSetting(SettingNameTeamMediaSortMode, value); }
    }

    public bool TeamMediaFilterImage
    {
        get { return GetSetting(SettingNameTeamMediaFilterImage, true); }
        set { SetSetting(SettingNameTeamMediaFilterImage, value); }
    }

    public bool TeamMediaFilterVector
    {
        get { return GetSetting(SettingNameTeamMediaFilterVector, true); }
        set { SetSetting(SettingNameTeamMediaFilterVector, value); }
    }

    public bool TeamMediaFilterVideo
    {
        get { return GetSetting(SettingNameTeamMediaFilterVideo, true); }
        set { SetSetting(SettingNameTeamMediaFilterVideo, value); }
    }

    public FormWindowState DefaultWindowState
    {
        get { return defaultwindowstate; }
        set { defaultwindowstate = value; }
    }

    /// <summary>
    /// Reads the bounds SetFormBounds stored under the form type's full name, returning
    /// Rectangle.Empty when nothing usable is stored or the bounds lie off screen.
    /// </summary>
    public Rectangle GetFormBounds(Type formType)
    {
        if(formType == null)
        {
            throw new ArgumentNullException("formType");
        }
        string xml = GetSetting(formType.FullName!, string.Empty);
        Rectangle rect = Rectangle.Empty;
        if(!string.IsNullOrEmpty(xml))
        {
            var doc = new XmlDocument();
            // Malformed stored XML makes LoadXml throw an XmlException, which is not caught here.
            doc.LoadXml(xml);
            if(doc.DocumentElement != null)
            {
                XmlNode bounds = doc.DocumentElement.SelectSingleNode("bounds");
                if(bounds != null)
                {
                    // A missing attribute reads as 0, so a bounds element without attributes
                    // yields an empty rectangle.
                    int x = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "x", 0));
                    int y = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "y", 0));
                    int w = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "w", 0));
                    int h = Convert.ToInt32(XmlHelper.GetAttribute(bounds, "h", 0));
                    rect = new Rectangle(x, y, w, h);
                }
            }
        }

        // VirtualScreen spans all monitors, and bounds not wholly inside it are dropped. Example:
        // saved bounds (-1600, 0, 800, 600) against a virtual screen of (0, 0, 1920, 1080) fail
        // the test and Empty is returned, so a form saved on a monitor that is gone is not placed
        // off screen.
        if(!SystemInformation.VirtualScreen.Contains(rect))
        {
            rect = Rectangle.Empty;
        }

        return rect;
    }

    /// <summary>
    /// Stores a state element holding one bounds element with x, y, w and h attributes, the shape
    /// GetFormBounds reads, under the type's full name.
    /// </summary>
    public void SetFormBounds(Type formType, Rectangle bounds)
    {
        if(formType == null)
        {
            throw new ArgumentNullException("formType");
        }

        string value;
        using(var sw = new StringWriter())
        {
            using(var writer = new XmlTextWriter(sw))
            {
                writer.WriteStartElement("state");
                {
                    writer.WriteStartElement("bounds");
                    writer.WriteAttributeString("x", Convert.ToString(bounds.X));
                    writer.WriteAttributeString("y", Convert.ToString(bounds.Y));
                    writer.WriteAttributeString("w", Convert.ToString(bounds.Width));
                    writer.WriteAttributeString("h", Convert.ToString(bounds.Height));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                value = sw.ToString();
            }
        }

        SetSetting(formType.FullName!, value);
    }

    public bool WarnUnsupportedMp4Codec
    {
        get { return GetSetting(SettingNameWarnUnsupportedMp4Codec, true); }
        set { SetSetting(SettingNameWarnUnsupportedMp4Codec, value); }
    }

    public bool WarnRenameBuiltInShapeState
    {
        get { return GetSetting(SettingNameWarnRenameBuiltInShapeState, true); }
        set { SetSetting(SettingNameWarnRenameBuiltInShapeState, value); }
    }

    public bool WarnUpdateTranslationCaptions
    {
        get { return GetSetting(SettingNameWarnUpdateTranslationCaptions, true); }
        set { SetSetting(SettingNameWarnUpdateTranslationCaptions, value); }
    }

    public bool ConfirmFileAssociations
    {
        get { return GetSetting(SettingNameConfirmFileAssociations, true); }
        set { SetSetting(SettingNameConfirmFileAssociations, value); }
    }

    public bool CheckForUpdates
    {
        // Kept in the registry rather than the workspace store; an absent value reads as true, and
        // bool.Parse throws a FormatException on any stored text other than true or false in any
        // letter case.
        get { return (bool.Parse(RegistryHelper.ReadFromProductWorkspaceRegistryPath(null, SettingNameCheckUpdates, "true")!.ToString()!)); }
        // Writes the same lowercase strings the getter parses.
        set { RegistryHelper.WriteToProductWorkspaceRegistryPath(null, SettingNameCheckUpdates, value ? "true" : "false"); }
    }

    /// <summary>
    /// This property and the three after it go through the wrappers built in the constructor rather
    /// than GetSetting and SetSetting.
    /// </summary>
    public bool AutoRecover
    {
        get => autoRecover.Value;
        set => autoRecover.Value = value;
    }

    public int AutoRecoverMinutes
    {
        get => autoRecoverMinutes.Value;
        set => autoRecoverMinutes.Value = value;
    }

    public bool InAppNotificationsEnabled
    {
        get => inAppNotificationsEnabled.Value;
        set => inAppNotificationsEnabled.Value = value;
    }

    public bool NewProjectsUseUpgradedText
    {
        get => newProjectsUseUpgradedText.Value;
        set => newProjectsUseUpgradedText.Value = value;
    }

    public event EventHandler? AutoRecoverSettingsChanged;

    #region Private Methods

    private void OnAutoRecoverSettingsChanged(EventArgs e)
    {
        // Raised with a null sender; changes to AutoRecover and to AutoRecoverMinutes both trigger
        // it.
        AutoRecoverSettingsChanged?.Invoke(null, e);
    }

    private Assembly? CurrentDomain_AssemblyResolve(object? sender, ResolveEventArgs args)
    {
        // The first comma-separated part is the simple assembly name, e.g. Foo.Core from a full
        // name that goes on with version and culture parts.
        string[] assemblyname = args.Name.Split(',');
        if(assemblyname.Length == 0)
        {
            return null;
        }

        // Requests for satellite .resources assemblies are not resolved here.
        if(assemblyname[0].EndsWith(".resources", StringComparison.Ordinal))
        {
            return null;
        }

        string currentLocation = Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation())!;

        // Looks for the simple name plus .dll in the entry assembly's folder and loads it from
        // that exact path with Assembly.LoadFile.
        string assemblyPath = Path.Combine(currentLocation, assemblyname[0] + ".dll");
        if((assemblyPath.Length > 0) && (File.Exists(assemblyPath)))
        {
            return Assembly.LoadFile(assemblyPath);
        }

        //This is probably a strong named assembly, if so we need to load from the GAC
        //because it usually means the exe opened a special key that lets it look at the GAC
        //when it loads a strong named assembly, which we don't want
        if(assemblyname.Length == 1)
        {
            // Only for a bare name with no version or culture: returns an already loaded assembly
            // whose full name begins with that name and a comma, compared case-insensitively, so
            // Foo matches a loaded Foo with version parts but not Foo.Core.
            foreach(Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var candidateName = args.Name + ",";
                if(asm.FullName.StartsWith(candidateName, StringComparison.OrdinalIgnoreCase))
                {
                    return asm;
                }
            }
        }

        // Null tells the runtime this handler did not find the assembly.
        return null;
    }

    private void OnShutdown(object? sender, EventArgs e)
    {
        // Disposes the store once and clears it, so the second of ProcessExit and DomainUnload
        // finds nothing left to do.
        if (store != null)
        {
            store.Dispose();
            store = null;
        }

        // Dropping the reference means a later IsFirstInstance read would run the mutex check
        // again.
        mutex = null!;
    }

    /// <summary>
    /// Copies the installed Word template to the user's template path when it is missing there or
    /// older than the installed one.
    /// </summary>
    private void CopyOpenXmlTemplateIfMissing()
    {
        string from = fileEnvironmentSettings.InstalledOpenXmlWordTemplatePath;

        void ReplaceTargetFile()
        {
            // Nothing is copied when the installed template is absent, and an existing copy is
            // overwritten.
            if (File.Exists(from))
            {
                File.Copy(from, fileEnvironmentSettings.OpenXmlWordTemplatePath, overwrite: true);
            }
        }

        if (!File.Exists(fileEnvironmentSettings.OpenXmlWordTemplatePath))
        {
            ReplaceTargetFile();
            return;
        }

        // replace if file is older... an updated version of the application might include a newer template.
        DateTime installedtime = File.GetLastWriteTimeUtc(fileEnvironmentSettings.OpenXmlWordTemplatePath);
        DateTime installedInApplicationDirectorytime = File.GetLastWriteTimeUtc(from);
        // installedtime holds the user copy's UTC write time and
        // installedInApplicationDirectorytime the installed file's; a user copy written earlier is
        // replaced, while an equal or newer one is kept.
        if (installedtime < installedInApplicationDirectorytime)
        {
            ReplaceTargetFile();
        }
    }

    #endregion
}
