using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Document;
using Zaldaren.Design.Triggers;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Player;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Threading;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// A project on disk: the open project, its package, its undo manager and its dirty state.
    /// The static members hold the current project file (one at a time) and raise the program-wide
    /// notifications of what is current in it. The program's own file (the story or quiz file)
    /// says how a project is made and read.
    /// </summary>
    public abstract partial class ProjectFile : ProjectFileBase<IProject>, IProjectFile
    {
        private static ProjectFile current;
        private int suspendEventsCount;
        private int suspendDirtyCount;
        private bool isDirty;

        protected ProjectFile(IEnvironmentOperations environmentOperations)
        {
            EnvironmentOperations = environmentOperations ?? throw new ArgumentNullException(nameof(environmentOperations));
            FileVersionEnforcer = new FileVersionEnforcer(environmentOperations, ManifestFeatures.AvailableFeatureNames);
            UndoManager = new UndoManager(() => new UndoGroupContext());
        }

        /// <summary>
        /// Raised after Current changes.
        /// </summary>
        public static event EventHandler CurrentProjectChanged;

        public static event EventHandler<SlideEventArgs> CurrentSlideChanged;

        public static event EventHandler<SceneEventArgs> CurrentSceneChanged;

        public static event EventHandler<SceneEventArgs> PrimarySceneChanged;

        /// <summary>
        /// The open project file; null when none is open.
        /// </summary>
        public static ProjectFile Current
        {
            get => current;
            set
            {
                if (ReferenceEquals(current, value)) return;
                current = value;
                // The commands group their changes in the current project's undo manager.
                Zaldaren.Windows.Forms.CommandBase.UndoManager = value?.UndoManager;
                CurrentProjectChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static bool HasProject => Current?.Project != null;

        /// <summary>True while a project is open and not being loaded, so its slides may be edited.</summary>
        public static bool CanEditSlide => HasProject && !Loading;

        /// <summary>
        /// False between DisableExperiments and EnableExperiments (an import switches them off while
        /// it runs): the model's read/write experiments don't run then.
        /// </summary>
        public static bool CanRunExperiments { get; private set; } = true;

        public static void DisableExperiments() => CanRunExperiments = false;

        public static void EnableExperiments() => CanRunExperiments = true;

        /// <summary>
        /// The rules of the program (story or quiz) that makes and reads projects.
        /// </summary>
        public static IProjectRules ProjectRules { get; set; }

        /// <summary>
        /// The timeline of the slide being edited.
        /// </summary>
        public static ITimelineService TimelineService
        {
            get => timelineService;
            set
            {
                if (ReferenceEquals(timelineService, value))
                {
                    return;
                }

                if (timelineService != null)
                {
                    timelineService.TimeManagerChanged -= OnTimelineServiceTimeManagerChanged;
                }

                timelineService = value;
                if (timelineService != null)
                {
                    timelineService.TimeManagerChanged += OnTimelineServiceTimeManagerChanged;
                }
            }
        }

        private static ITimelineService timelineService;

        /// <summary>Raised when the timeline's time manager (the slide or layer it shows) has changed.</summary>
        public static event Zaldaren.Timeline.Events.TimeManagerChangedHandler TimeManagerChanged;

        private static void OnTimelineServiceTimeManagerChanged(object sender, Zaldaren.Timeline.Events.TimeManagerChangedEventArgs e) => TimeManagerChanged?.Invoke(sender, e);

        public static void NotifyCurrentSlideChanged()
        {
            CurrentSlideChanged?.Invoke(Current, new SlideEventArgs(ProjectProvider.CurrentSlide));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.SlideChanged(ProjectProvider.CurrentSlide));
        }

        public static void NotifyCurrentSceneChanged()
        {
            CurrentSceneChanged?.Invoke(Current, new SceneEventArgs(ProjectProvider.CurrentScene));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.SceneChanged(ProjectProvider.CurrentScene));
        }

        public void NotifyPrimarySceneChanged(IScene scene)
        {
            if (CanRaiseEvents) PrimarySceneChanged?.Invoke(this, new SceneEventArgs(scene));
        }

        public string FileName { get; set; }

        /// <summary>
        /// The SHA-256 of the file's name (without its folder), lower-case hex; empty while the
        /// project has no file.
        /// </summary>
        public string FileNameHash
        {
            get
            {
                if (string.IsNullOrEmpty(FileName))
                {
                    return string.Empty;
                }

                using var sha = System.Security.Cryptography.SHA256.Create();
                var hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(System.IO.Path.GetFileName(FileName)));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>The size of the project's file on disk in bytes; 0 while it has none.</summary>
        public long FileSizeInBytes => !string.IsNullOrEmpty(FileName) && System.IO.File.Exists(FileName) ? new System.IO.FileInfo(FileName).Length : 0;

        /// <summary>True when the project was opened from an auto-recovery copy.</summary>
        public bool AutoRecovered { get; set; }

        /// <summary>True when the project was repaired while it was read (its package had lost data).</summary>
        public bool Repaired { get; protected set; }

        IProjectBase IProjectFile.Project => Project;

        public IPackage Package { get; private set; }

        /// <summary>The package's extended properties (such as the program version that last saved it).</summary>
        public IExtendedFileProperties FileProperties => Package?.FileProperties;

        /// <summary>The features that the last save listed in the package's feature manifest.</summary>
        public IReadOnlyList<string> SavedReferencedFeatures { get; internal set; } = Array.Empty<string>();

        public bool IsNew { get; set; }

        /// <summary>
        /// True while content from another project is being brought in; a text entry then keeps
        /// the variable its trigger names even when that variable is in use.
        /// </summary>
        public bool Importing { get; set; }

        /// <summary>Sets <see cref="Importing"/> until the returned scope is disposed.</summary>
        public IDisposable BeginImporting()
        {
            Importing = true;
            return System.Reactive.Disposables.Disposable.Create(() => Importing = false);
        }

        /// <summary>The licence checks a file's feature manifest is held against; none in this version.</summary>
        public IReadOnlyList<IForbiddenFeatureEnforcer> FeatureEnforcers { get; } = Array.Empty<IForbiddenFeatureEnforcer>();

        public bool Saving { get; private set; }

        public bool LegacyProject { get; set; }

        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Whether the file is a template (the program opens a template as a new project that is
        /// no longer one).
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>The program that writes the file's properties; null gives the container's.</summary>
        public IApplication Application { get; set; }

        /// <summary>The size of the thumbnail that the package and the file's properties hold.</summary>
        public int ThumbnailSizePixels => 256;

        public Guid Guid => Project?.Guid ?? Guid.Empty;

        public IAssets Assets => Project?.Assets;

        public IVariables Variables => (Project as IProject)?.Variables;

        public ISlide GetSlide(Guid guid) => (Project as IProject)?.GetSlide(guid);

        public Image GetPrimaryLanguageThumbnail(int thumbnailSizePixels) => Project?.GetPrimaryLanguageThumbnail(thumbnailSizePixels);

        /// <summary>The player's timer option of the project ("true" or "false").</summary>
        public string HasPlayerTimer(IPlayerService service, string timerFormat) =>
            (Project as Project)?.HasPlayerTimer(service, timerFormat) ?? "false";

        /// <summary>
        /// Makes the file's properties those of this program's version, as for a project that is
        /// new (a template opened as a project).
        /// </summary>
        public void UpdateProperties()
        {
            Properties.Version = Version?.ToString();
        }

        public IUndoManager UndoManager { get; }

        public IFileVersionEnforcer FileVersionEnforcer { get; }

        public IEnvironmentOperations EnvironmentOperations { get; }

        public Version Version => EnvironmentOperations.FileVersion;

        public override bool CanRaiseEvents => suspendEventsCount == 0;

        public bool IsDirty
        {
            get => isDirty;
            set
            {
                if (isDirty == value) return;
                isDirty = value;
                NotifyDirtyChanged();
            }
        }

        /// <summary>
        /// Makes a new project; null lets the project choose its guid.
        /// </summary>
        public bool Create(Guid? projectGuid)
        {
            var project = CreateProjectInstance(projectGuid);
            using (UndoManager.DisableUndoRegistration())
            {
                InitializeNewProjectFile(project);
            }
            Project = project;
            IsNew = true;
            isDirty = false;
            // As a file read: the loading ends and the windows bind to the new project.
            OnLoaded(FileName);
            return true;
        }

        /// <summary>
        /// Reads the project from a package's main part.
        /// </summary>
        protected void Load(IPackage package, IXContext context, bool readOnly)
        {
            XElement element;
            using (var stream = package.MainPart.Read())
            {
                element = XElement.Load(stream);
            }
            using (UndoManager.DisableUndoRegistration())
            {
                Project = CreateProjectInstance(element, context);
            }
            Package = package;
            FileName = package.FilePath;
            if (Properties is { } properties)
            {
                // The package's own properties as the file had them when it was opened.
                properties.Created = package.PackageProperties?.Created;
                properties.OpenedVersion = package.PackageProperties?.Version ?? string.Empty;
            }

            ReadOnly = readOnly;
            IsNew = false;
            isDirty = false;
            OnLoaded(FileName);
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.Loaded(Project as IProject));
        }

        public override void MakeDirty(bool force = false)
        {
            if (suspendDirtyCount > 0 && !force) return;
            IsDirty = true;
        }

        public void NotifyDirtyChanged()
        {
            if (CanRaiseEvents) OnDirtyChanged();
        }

        public void SuspendEvents() => suspendEventsCount++;

        public void ResumeEvents()
        {
            if (suspendEventsCount > 0) suspendEventsCount--;
        }

        public void SuspendDirty() => suspendDirtyCount++;

        public void ResumeDirty()
        {
            if (suspendDirtyCount > 0) suspendDirtyCount--;
        }

        /// <summary>
        /// Whether the file may be closed now: not while it is being saved.
        /// </summary>
        public virtual bool CanClose() => !Saving;

        /// <summary>Lets go of the file on disk (see <see cref="IPackage.Release"/>) until <see cref="Reload"/>.</summary>
        public void Release() => Package?.Release();

        public void Reload() => Package?.Reload();

        public virtual void Close()
        {
            if (ReferenceEquals(Current, this))
            {
                // The open project was saved or its changes were let go: its recovery copies go.
                DeleteAutoRecoveryFiles(FileName);
                Current = null;
            }
            var closing = Project as IProject;
            Dispose();
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.Closed(closing));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Closed(this));
        }

        protected override void DisposeManagedResources()
        {
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Disposing(this));
            UndoManager.Dispose();
            (Project as IDisposable)?.Dispose();
            Package?.Dispose();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Adds what a new project starts with (its first scene).
        /// </summary>
        protected virtual void InitializeNewProjectFile(IProject newProject)
        {
        }

        public bool IsAiContentStagingProjectFile { get; private set; }

        public void MarkAsAiContentStagingProjectFile() => IsAiContentStagingProjectFile = true;

        public bool HasUnsavedAiAvatarCreditUse { get; private set; }

        public void MarkAiAvatarCreditUsed() => HasUnsavedAiAvatarCreditUse = true;

        public abstract ProjectPackageProperties Properties { get; }

        public abstract ILayoutIssuesAnalyticsTracker LayoutIssuesAnalyticsTracker { get; }

        public abstract bool Save();

        public abstract bool SaveToFile(string fileName, bool addToMru = true);

        /// <summary>
        /// Saves a copy of the project as a template file, not added to the recent files; the
        /// project stays at its own file name.
        /// </summary>
        public virtual bool SaveToTemplate(string fileName)
        {
            var projectFileName = FileName;
            try
            {
                return SaveToFile(fileName, false);
            }
            finally
            {
                FileName = projectFileName;
            }
        }

        public abstract bool SaveDocument(IPackage package, bool setAsNotNew = true, bool useWaitCursor = true);

        public abstract OpenResult LoadFromFile(string fileName, bool readOnly = false, bool forceUpgrade = false);

        public abstract bool ExportLanguageToPath(ILanguage language, string exportPath, IProgress progress);

        public abstract void NotifyScenesPasted(IReadOnlyList<IScene> scenes);

        public abstract bool CheckIfFileChanged();

        public abstract void NotifyShapeTimeChanged(IReadOnlyList<IShape> shapes);

        /// <summary>
        /// Writes a recovery copy of the project to the file (see <see cref="NewAutoRecoveryFileName"/>),
        /// leaving the project's own file and its unsaved state as they are; false when it could not be written.
        /// </summary>
        public abstract bool SaveAutoRecoveryInformation(string filePath);

        private const string AutoRecoveryPathFileName = "path.txt";

        private static string AutoRecoveryFolder =>
            System.IO.Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.VersionIndependentProductLocalApplicationData, "AutoRecovery");

        /// <summary>
        /// The folder of a file's recovery copies, under the program's local data: one folder per file,
        /// named by the hash of its path, holding the path (path.txt) and the copies.
        /// </summary>
        private static string GetAutoRecoveryFolder(string fileName)
        {
            using var sha = System.Security.Cryptography.SHA256.Create();
            var hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(fileName).ToLowerInvariant()));
            return System.IO.Path.Combine(AutoRecoveryFolder, BitConverter.ToString(hash).Replace("-", string.Empty));
        }

        /// <summary>The path of a new recovery copy of the file (its folder made and the file's path kept there).</summary>
        public static string NewAutoRecoveryFileName(string fileName)
        {
            var folder = System.IO.Directory.CreateDirectory(GetAutoRecoveryFolder(fileName)).FullName;
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, AutoRecoveryPathFileName), fileName);
            return System.IO.Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss") + System.IO.Path.GetExtension(fileName));
        }

        /// <summary>The recovery copies that sessions left (they ended with unsaved changes), by the file they are copies of.</summary>
        public static IEnumerable<(string FileName, System.IO.FileInfo[] Copies)> GetAutoRecoveryFiles()
        {
            var folder = new System.IO.DirectoryInfo(AutoRecoveryFolder);
            foreach (var copies in folder.Exists ? folder.GetDirectories() : Array.Empty<System.IO.DirectoryInfo>())
            {
                var path = System.IO.Path.Combine(copies.FullName, AutoRecoveryPathFileName);
                var fileName = System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
                var files = fileName == null ? Array.Empty<System.IO.FileInfo>() : copies.GetFiles("*" + System.IO.Path.GetExtension(fileName));
                if (files.Length > 0)
                {
                    yield return (fileName, files);
                }
            }
        }

        /// <summary>Deletes the file's recovery copies (the file was saved or closed).</summary>
        public static void DeleteAutoRecoveryFiles(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                Zaldaren.IO.DirectoryUtils.TryDeleteDirectory(GetAutoRecoveryFolder(fileName));
            }
        }

        protected abstract IProject CreateProjectInstance(Guid? projectGuid = null);

        protected abstract IProject CreateProjectInstance(XElement xelement, IXContext context);

        protected abstract IClassFactory CreateClassFactoryInstance();

        protected abstract string GetBackupTag(Version fileVersion);

        /// <summary>
        /// Copies the current project's file beside it, its name extended by the appendage (and a
        /// number where that name is taken); false when there is no saved file or it could not be
        /// copied.
        /// </summary>
        public static bool SaveBackup(string appendage)
        {
            var fileName = Current?.FileName;
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
                return false;

            var folder = System.IO.Path.GetDirectoryName(fileName) ?? string.Empty;
            var name = System.IO.Path.GetFileNameWithoutExtension(fileName) + " " + appendage;
            var extension = System.IO.Path.GetExtension(fileName);
            var backup = System.IO.Path.Combine(folder, name + extension);
            for (var i = 2; System.IO.File.Exists(backup); i++)
                backup = System.IO.Path.Combine(folder, $"{name} ({i}){extension}");

            try
            {
                System.IO.File.Copy(fileName, backup);
                return true;
            }
            catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
