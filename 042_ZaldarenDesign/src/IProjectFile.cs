/*
 * Declares the file wrapper around a project. IProjectFile links to the IProjectBase and its
 * package, and tracks new, dirty, saving, read-only and disposal state. It offers create, load,
 * save, export and close, and event and dirty tracking can be suspended and resumed in pairs.
 * IProjectFileEvents is a smaller suspend/resume contract with one slide-added notice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.ComponentModel;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Threading;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;


namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a project file.
    /// </summary>
    public interface IProjectFile: IDisposable
    {
        string FileName { get; set; }

        /// <summary>A hash of the file's name, to tell projects apart in analytics without their names.</summary>
        string FileNameHash { get; }
        /// <summary>
        /// Read-only here, while IProjectBase.ProjectFile is settable, so the link cannot be
        /// changed from this side.
        /// </summary>
        IProjectBase Project { get; }
        IPackage Package { get; }
        bool IsNew { get; }
        bool Saving { get; }
        bool IsDirty { get; set; }
        bool IsDisposed { get; }
        bool IsDisposing { get; }
        IApplication Application { get; }
        int ThumbnailSizePixels { get; }
        Image GetPrimaryLanguageThumbnail(int thumbnailSizePixels);
        void NotifyPrimarySceneChanged(IScene scene);
        void OnProgress(ProgressEventArgs e);
        bool LegacyProject { get; set; }
        IUndoManager UndoManager { get; }
        bool ReadOnly { get; }
        ProjectPackageProperties Properties { get; }
        Version Version { get; }
        IFileVersionEnforcer FileVersionEnforcer { get; }
        ILayoutIssuesAnalyticsTracker LayoutIssuesAnalyticsTracker { get; }
        IEnvironmentOperations EnvironmentOperations { get; }
        bool CanRaiseEvents { get; }

        bool IsAiContentStagingProjectFile { get; }

        void MarkAsAiContentStagingProjectFile();

        bool HasUnsavedAiAvatarCreditUse { get; }
        void MarkAiAvatarCreditUsed();
        bool Create(Guid? projectGuid);
        void Close();
        bool Save();
        /// <summary>
        /// addToMru defaults to true.
        /// </summary>
        bool SaveToFile(string fileName, bool addToMru = true);
        bool SaveDocument(IPackage package, bool setAsNotNew = true, bool useWaitCursor = true);
        /// <summary>
        /// Returns an OpenResult rather than the bool the save methods return. readOnly and
        /// forceUpgrade default to false.
        /// </summary>
        OpenResult LoadFromFile(string fileName, bool readOnly = false, bool forceUpgrade = false);
        bool ExportLanguageToPath(ILanguage language, string exportPath, IProgress progress);
        void MakeDirty(bool force = false);
        void NotifyDirtyChanged();
        void NotifyScenesPasted(IReadOnlyList<IScene> scenes);
        bool CheckIfFileChanged();
        /// <summary>
        /// SuspendEvents/ResumeEvents and SuspendDirty/ResumeDirty are pairs. Each suspend needs
        /// its matching resume.
        /// </summary>
        void SuspendEvents();
        void ResumeEvents();
        void SuspendDirty();
        void ResumeDirty();
        void NotifyShapeTimeChanged(IReadOnlyList<IShape> shapes);
        bool SaveAutoRecoveryInformation(string filePath);
    }

    public interface IProjectFileEvents
    {
        void Suspend();

        void Resume();

        void NotifySlideAdded(ISlide slide);
    }
}
