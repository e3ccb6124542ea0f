using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Threading;
using Zaldaren.Translation;

namespace ElbeLia
{
    /// <summary>
    /// The story's file: how a story is made new, saved to its package and read back.
    /// </summary>
    public class StoryFile : ProjectFile
    {
        private const int MajorFileVersion = 3;

        [ThreadStatic]
        private static StoryFile reading;

        private DateTime fileWriteTime;

        public StoryFile() : this(new EnvironmentOperations(MajorFileVersion))
        {
        }

        protected StoryFile(IEnvironmentOperations environmentOperations) : base(environmentOperations)
        {
        }

        /// <summary>The story file whose package is being read (the file a story read from XML belongs to).</summary>
        internal static StoryFile Reading => reading ?? CurrentFile;

        public static StoryFile CurrentFile => Current as StoryFile;

        public static Story CurrentProject => CurrentFile?.Story;

        private static ElbeLia.Capture.Actions.Helper.CaptureCaptions captureCaptions;

        /// <summary>
        /// The captions that describe a recorded step in each language (the program's
        /// Content\ActionDescriptions.xml), read on first use.
        /// </summary>
        public static ElbeLia.Capture.Actions.Helper.CaptureCaptions CaptureCaptions =>
            captureCaptions ??= ElbeLia.Capture.Actions.Helper.CaptureCaptions.LoadFromResourceXML();

        /// <summary>Raised when a scene has become another kind of scene (a recording's scene a plain one).</summary>
        public static event EventHandler<SceneEventArgs> SceneTypeChanged;

        public static void NotifySceneTypeChanged(IScene scene)
        {
            if (CurrentFile?.CanRaiseEvents ?? true)
            {
                SceneTypeChanged?.Invoke(CurrentFile, new SceneEventArgs(scene));
            }
        }

        public Story Story => Project as Story;

        public override ProjectPackageProperties Properties { get; } = new ProjectPackageProperties();

        /// <summary>
        /// Set on a new story made as a cloud project (the New Cloud Project command): its first save
        /// goes to the cloud.
        /// </summary>
        public bool DefaultsToCloudSave { get; set; }

        /// <summary>The folder the user's templates are kept in (the one a template was last saved to).</summary>
        public static string DefaultTemplateFolder => Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TemplateDirectory;

        /// <summary>
        /// Copies the template into the template folder when there is no copy there or the copy is
        /// older, and returns the copy's path; the template's own path when it is already in that
        /// folder, there is no folder, or the copy can't be made.
        /// </summary>
        public static string CopyTemplateIfNewer(string templateFileName)
        {
            var folder = DefaultTemplateFolder;
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(templateFileName) || !System.IO.File.Exists(templateFileName))
            {
                return templateFileName;
            }

            var target = System.IO.Path.Combine(folder, System.IO.Path.GetFileName(templateFileName));
            if (string.Equals(System.IO.Path.GetFullPath(target), System.IO.Path.GetFullPath(templateFileName), System.StringComparison.OrdinalIgnoreCase))
            {
                return templateFileName;
            }

            try
            {
                if (!System.IO.File.Exists(target) || System.IO.File.GetLastWriteTimeUtc(templateFileName) > System.IO.File.GetLastWriteTimeUtc(target))
                {
                    System.IO.Directory.CreateDirectory(folder);
                    System.IO.File.Copy(templateFileName, target, true);
                }

                return target;
            }
            catch (System.Exception exception) when (exception is System.IO.IOException or System.UnauthorizedAccessException)
            {
                return templateFileName;
            }
        }

        /// <summary>
        /// Copies the templates installed with the program (its Templates folder) into the template
        /// folder, each one that is missing there or older.
        /// </summary>
        public static void CopyInstalledTemplatesIfNeeded()
        {
            var installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            if (Directory.Exists(installed))
            {
                foreach (var template in Directory.GetFiles(installed))
                {
                    CopyTemplateIfNewer(template);
                }
            }
        }

        public override ILayoutIssuesAnalyticsTracker LayoutIssuesAnalyticsTracker => null;

        public override bool Save() => SaveToFile(FileName);

        /// <summary>
        /// Writes the story to a package beside the file and then puts it in the file's place, so
        /// a failed save leaves the file as it was.
        /// </summary>
        public override bool SaveToFile(string fileName, bool addToMru = true)
        {
            var isNew = IsNew;
            var folder = Path.GetDirectoryName(Path.GetFullPath(fileName)) ?? string.Empty;
            var tempFile = Path.Combine(folder, Path.GetRandomFileName());
            var released = false;
            try
            {
                using (var package = StoryPackage.Create(tempFile))
                {
                    SaveDocument(package);
                }

                OnSavingTempPackage(tempFile, fileName);
                if (File.Exists(fileName))
                {
                    // The package the story was opened from holds its file (shared for reading
                    // only) until it lets go of it; it reads the saved file again below.
                    if (Package != null && string.Equals(Path.GetFullPath(Package.FilePath), Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase))
                    {
                        Release();
                        released = true;
                    }

                    File.Delete(fileName);
                }

                File.Move(tempFile, fileName);
                fileWriteTime = File.GetLastWriteTimeUtc(fileName);
                DeleteAutoRecoveryFiles(FileName);
                FileName = fileName;
                OnSaved(fileName, isNew);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }

                OnSaveFailed(fileName, isNew, ex);
                return false;
            }
            finally
            {
                if (released)
                {
                    Reload();
                }
            }
        }

        public override bool SaveDocument(IPackage package, bool setAsNotNew = true, bool useWaitCursor = true)
        {
            Story.SaveToPackage(package, XContextState.File);
            package.Save();
            if (setAsNotNew)
            {
                IsNew = false;
            }

            IsDirty = false;
            return true;
        }

        /// <summary>Reads the story from its file; Fail when the file is no story package.</summary>
        public override OpenResult LoadFromFile(string fileName, bool readOnly = false, bool forceUpgrade = false)
        {
            var package = OpenPackage(fileName);
            if (package?.MainPart == null)
            {
                package?.Dispose();
                return OpenResult.Fail;
            }

            NotifyBeginLoading();
            reading = this;
            try
            {
                using (var context = new XStreamingContext(package, XContextState.File, FileVersionEnforcer))
                {
                    Load(package, context, readOnly);
                }

                fileWriteTime = File.GetLastWriteTimeUtc(fileName);

                // The story's assets are in place once the context is done: those whose data was
                // not read with them are opened from the package, which records a missing part.
                Story.Assets.EnsureAssetsAreLoaded();

                if (package.Errors?.HasErrors == true)
                {
                    Story.Repair(package.Errors);
                    Repaired = true;
                }
            }
            finally
            {
                reading = null;
            }

            return OpenResult.Success;
        }

        /// <summary>True when the file is a compound (structured storage) file, the older package format.</summary>
        public static bool IsStorageFile(string fileName)
        {
            byte[] signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            var header = new byte[signature.Length];
            using (var stream = File.OpenRead(fileName))
            {
                return stream.Read(header, 0, header.Length) == header.Length && header.AsSpan().SequenceEqual(signature);
            }
        }

        /// <summary>
        /// True when the story's feature manifest names a feature this version lacks, or one that an
        /// enforcer forbids.
        /// </summary>
        public static bool IsMissingOrForbiddenFeatures(string fileName, IFileVersionEnforcer fileVersionEnforcer, IEnumerable<IForbiddenFeatureEnforcer> featureEnforcers)
        {
            using (var package = OpenPackage(fileName))
            {
                if (package == null)
                {
                    return false;
                }

                return fileVersionEnforcer.GetMissingFeatures(XStreamingContext.GetFeatureManifest(package)).Any()
                    || ForbiddenFeaturesHelper.ForbiddenFeatures(package, featureEnforcers);
            }
        }

        /// <summary>Opens a story package to read; null when the file is missing or no package.</summary>
        public static IPackage OpenPackage(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                return StoryPackage.OpenReadOnly(fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is FileFormatException || ex is UnauthorizedAccessException)
            {
                return null;
            }
        }

        public override bool ExportLanguageToPath(ILanguage language, string exportPath, IProgress progress) => false;

        public override void NotifyScenesPasted(IReadOnlyList<IScene> scenes)
        {
            OnScenesPasted(scenes);
        }

        /// <summary>Whether another program wrote the file since the story was read from it or saved to it.</summary>
        public override bool CheckIfFileChanged() =>
            !IsNew && File.Exists(FileName) && File.GetLastWriteTimeUtc(FileName) != fileWriteTime;

        public override void NotifyShapeTimeChanged(IReadOnlyList<IShape> shapes)
        {
            OnShapeTimeChanged(new ShapeEventArgs(shapes));
        }

        public override bool SaveAutoRecoveryInformation(string filePath)
        {
            try
            {
                using (var package = StoryPackage.Create(filePath))
                {
                    Story.SaveToPackage(package, XContextState.File | XContextState.AutoSave);
                    package.Save();
                }

                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                return false;
            }
        }

        protected override IProject CreateProjectInstance(Guid? projectGuid = null) => new Story(this, projectGuid);

        protected override void InitializeNewProjectFile(IProject newProject)
        {
            // The new story's first scene, current as the main window's NewProject expects, and its
            // player: the players factory's current one (a copy of the workspace's default player).
            ProjectProvider.CurrentScene = newProject.Scenes.New();
            newProject.PlayerData = newProject.PlayersFactory.CurrentPlayer;
        }

        protected override IProject CreateProjectInstance(XElement xelement, IXContext context) => new Story(xelement, context);

        /// <summary>
        /// The program's class factory reads the story's elements (the story's own one, exClassFactory,
        /// is not built yet).
        /// </summary>
        protected override IClassFactory CreateClassFactoryInstance() => Zaldaren.Design.Instances.ClassFactory;

        protected override string GetBackupTag(Version fileVersion) => fileVersion?.ToString();
    }
}
