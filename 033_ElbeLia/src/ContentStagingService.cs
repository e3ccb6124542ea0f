/*
 * Keeps AI staging projects apart from the open project until they are applied or discarded. Each
 * staging project lives in its own project file, and a session is recorded under the project's
 * Guid. ApplyStagingProject copies each non-empty scene into the active project, while
 * DiscardStagingProject drops the session. Both remove the session under the lock before closing
 * its file, so each session is used at most once.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat;
using ElbeLia.Import.StoryLine;
using System;
using System.Collections.Generic;

namespace ElbeLia;

internal sealed class ContentStagingService(IStorylineContext storylineContext) : IContentStagingService
{
    private readonly object sync = new();
    /// <summary>
    /// Guarded by sync. File creation, import and closing happen outside the lock.
    /// </summary>
    private readonly Dictionary<Guid, StagingSession> sessions = [];

    public IProject CreateStagingProject()
    {
        IProjectFile projectFile = storylineContext.CreateNewProjectFile();
        projectFile.SuspendEvents();
        projectFile.MarkAsAiContentStagingProjectFile();

        try
        {
            if (!projectFile.Create(null))
            {
                throw new InvalidOperationException("Failed to create staging project file.");
            }

            if (projectFile.Project is not IProject project)
            {
                throw new InvalidOperationException("Staging projectFile has no Project.");
            }

            // Clearing the scenes leaves an empty project for the caller to fill.
            project.Scenes.Clear();
            Guid stagingId = project.Guid;
            lock (sync)
            {
                // If the Guid is already present, the indexer replaces that session.
                sessions[stagingId] = new StagingSession(projectFile);
            }

            return project;
        }
        catch
        {
            // A failure to close is swallowed so that throw rethrows the original exception.
            try
            {
                projectFile.Close();
            }
            catch
            {
                // ignored
            }

            throw;
        }
    }

    public bool TryGetStagingProject(Guid stagingId, out IProject? project)
    {
        lock (sync)
        {
            if (sessions.TryGetValue(stagingId, out StagingSession? session))
            {
                project = session.Project;
                // This reports false when the file has no project.
                return project != null;
            }
        }

        project = null;
        return false;

    }

    public bool ApplyStagingProject(Guid stagingId)
    {
        // This check comes before the lookup, so with no project open the session stays
        // registered.
        if (storylineContext.ActiveProjectFile == null)
        {
            throw new InvalidOperationException("No project is open.");
        }

        StagingSession? session;
        lock (sync)
        {
            if (!sessions.TryGetValue(stagingId, out session))
            {
                return false;
            }

            // The session is removed before import. A failed import still closes the staging file,
            // and a repeated call returns false.
            sessions.Remove(stagingId);
        }

        IScene? existingScene = null;
        ISlide? existingSlide = null;
        try
        {
            existingScene = storylineContext.CurrentScene;
            existingSlide = storylineContext.CurrentSlide;

            IProjectFile? activeProjectFile = storylineContext.ActiveProjectFile;
            if (activeProjectFile.Project is not IProject activeProject)
            {
                throw new InvalidOperationException("Active project file has no project.");
            }
            ImportStoryLineProject importStoryLineProject = new(true, false);
            // All scene creation and pasting on the active project runs inside one BatchOperation,
            // which is disposed even if an exception is thrown.
            using (new BatchOperation("AI staging import", activeProject))
            {

                foreach (IScene scene in session.Project.Scenes)
                {
                    ISlide[] slides = scene.GetSlides();
                    // Scenes without slides are skipped, so no empty target scene is created.
                    if (slides == null || slides.Length == 0)
                    {
                        continue;
                    }

                    // Each copied scene becomes a new scene with the same name in the active
                    // project.
                    IScene targetScene = activeProject.Scenes.New();
                    targetScene.Name = scene.Name;
                    importStoryLineProject.PasteSlidesToScene(activeProjectFile, slides, targetScene, null);
                }
            }
        }
        finally
        {
            try
            {
                if (session != null)
                {
                    DisposeSession(session);
                }
            }
            finally
            {
                // The inner finally puts back the current scene and slide even if closing the
                // staging file throws.
                storylineContext.CurrentScene = existingScene;
                storylineContext.CurrentSlide = existingSlide;
            }
        }

        return true;

    }

    public void DiscardStagingProject(Guid stagingId)
    {
        StagingSession? session;
        lock (sync)
        {
            if (!sessions.TryGetValue(stagingId, out session))
            {
                return;
            }

            sessions.Remove(stagingId);
        }

        DisposeSession(session);
    }

    private void DisposeSession(StagingSession session)
    {
        IProjectFile? projectFile = session.ProjectFile;
        // A session without a file has nothing to close.
        if (projectFile == null)
        {
            return;
        }

        try
        {
            projectFile.Close();
        }
        catch
        {
            // ignored
        }
    }

    private sealed class StagingSession(IProjectFile projectFile)
    {
        public IProjectFile ProjectFile { get; } = projectFile;

        /// <summary>
        /// A null project passes through the cast as null, while a project that is not an IProject
        /// throws InvalidCastException.
        /// </summary>
        public IProject Project => (IProject)ProjectFile.Project!;
    }
}
