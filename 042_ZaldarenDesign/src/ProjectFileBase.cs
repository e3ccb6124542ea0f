using System;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project file over its kind of project: the project it holds, and the program-wide
    /// notifications of loading, saving and closing that the editor's windows and services
    /// listen to (as events here and as messages through the application dispatcher).
    /// </summary>
    public abstract class ProjectFileBase<TProject> : DisposableBase where TProject : class, IProjectBase
    {
        /// <summary>Raised after a project file has been read.</summary>
        public static event FileEventHandler Loaded;

        public static event FileEventHandler Saved;

        public static event FileEventHandler SaveFailed;

        public static event EventHandler DirtyChanged;

        /// <summary>
        /// Raised when a save has written its temporary package, before it is moved to the
        /// destination (temporary path, destination path).
        /// </summary>
        public static event Action<string, string> SavingTempPackage;

        /// <summary>Whether a project file is being opened.</summary>
        public static bool Loading { get; private set; }

        public TProject Project { get; protected set; }

        /// <summary>Whether the file's change notifications are raised (not suspended).</summary>
        public abstract bool CanRaiseEvents { get; }

        /// <summary>Marks the file changed; force marks it even while dirtying is suspended.</summary>
        public abstract void MakeDirty(bool force = false);

        public static void NotifyBeginLoading()
        {
            Loading = true;
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.BeginLoading());
        }

        /// <summary>Ends a loading that read no project (the open failed or was cancelled).</summary>
        public static void NotifyEndLoading() => Loading = false;

        protected void OnLoaded(string filePath)
        {
            Loading = false;
            Loaded?.Invoke(this, new FileEventArgs(filePath, false));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Loaded(this));
        }

        protected void OnSaved(string filePath, bool isNew) => Saved?.Invoke(this, new FileEventArgs(filePath, isNew));

        protected void OnSaveFailed(string filePath, bool isNew, Exception exception) =>
            SaveFailed?.Invoke(this, new FileEventArgs(filePath, isNew, exception));

        protected static void OnSavingTempPackage(string tempFilePath, string destinationFilePath) =>
            SavingTempPackage?.Invoke(tempFilePath, destinationFilePath);

        protected void OnDirtyChanged() => DirtyChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The notifications the file sends through the application dispatcher.
        /// </summary>
        public static class Messages
        {
            public sealed class BeginLoading
            {
            }

            public sealed class Loaded
            {
                public Loaded(ProjectFileBase<TProject> projectFile) => ProjectFile = projectFile;

                public ProjectFileBase<TProject> ProjectFile { get; }
            }

            public sealed class Closed
            {
                public Closed(ProjectFileBase<TProject> projectFile) => ProjectFile = projectFile;

                public ProjectFileBase<TProject> ProjectFile { get; }
            }

            public sealed class Disposing
            {
                public Disposing(ProjectFileBase<TProject> projectFile) => ProjectFile = projectFile;

                public ProjectFileBase<TProject> ProjectFile { get; }
            }
        }
    }
}
