using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Scenes.Args;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.AI.Chat.Tools.Scenes;

/// <summary>
/// The scene changes of the slide and scene tools.
/// </summary>
internal sealed class SceneOperationsHelper
{
    private readonly IStorylineContext storylineContext;

    public SceneOperationsHelper(IStorylineContext storylineContext)
    {
        this.storylineContext = storylineContext;
    }

    /// <summary>
    /// Shows the story view (the scenes and their slides), as when the last slide left to show is deleted.
    /// </summary>
    public static void EnsureStoryView()
    {
        if (MainFormBase.Current is Zaldaren.Design.UI.MainForm mainForm)
        {
            if (mainForm.View != Views.Project)
            {
                mainForm.View = Views.Project;
            }
        }
        else
        {
            MainFormBase.CurrentView = Views.Project;
        }
    }

    /// <summary>
    /// The scene a new story starts with: the story's only scene, holding at most one slide with nothing on it.
    /// </summary>
    public static IScene? GetStarterScene(IProject project)
    {
        if (project.Scenes.Count != 1)
        {
            return null;
        }

        IScene scene = project.Scenes.First();
        return scene.Slides.Count <= 1 && scene.Slides.All(slide => !ProjectModelHelper.GetShapes(slide).Any()) ? scene : null;
    }

    public SceneOperationOutcome CreateScene(IProject project, string? name, int? zeroBasedIndex)
    {
        IScene scene = project.Scenes.New();
        if (!string.IsNullOrWhiteSpace(name))
        {
            scene.Name = name!.Trim();
        }

        if (zeroBasedIndex.HasValue)
        {
            scene.Index = Math.Max(0, Math.Min(zeroBasedIndex.Value, project.Scenes.Count - 1));
        }

        return SceneOperationOutcome.Success(scene.UniqueKey, scene.DisplayName, Format("Created scene '{0}'.", scene.DisplayName));
    }

    public SceneOperationOutcome Rename(IScene scene, string newName)
    {
        string previous = scene.DisplayName;
        scene.Name = newName.Trim();
        return SceneOperationOutcome.Success(scene.UniqueKey, scene.DisplayName, Format("Renamed scene '{0}' to '{1}'.", previous, scene.DisplayName));
    }

    public SceneOperationOutcome Duplicate(IProject project, IScene source, out IScene? duplicate)
    {
        HashSet<string> existingIds = project.Scenes.Select(scene => scene.UniqueKey).ToHashSet(StringComparer.OrdinalIgnoreCase);
        project.Scenes.Duplicate(source);
        duplicate = project.Scenes.FirstOrDefault(scene => !existingIds.Contains(scene.UniqueKey));
        return duplicate is null
            ? SceneOperationOutcome.Failure(source.UniqueKey, source.DisplayName, "The scene could not be duplicated.")
            : SceneOperationOutcome.Success(duplicate.UniqueKey, duplicate.DisplayName, Format("Duplicated scene '{0}' as '{1}'.", source.DisplayName, duplicate.DisplayName));
    }

    public SceneOperationOutcome Delete(IProject project, IScene scene)
    {
        string title = scene.DisplayName;
        string id = scene.UniqueKey;
        if (!scene.CanDelete)
        {
            return SceneOperationOutcome.Failure(id, title, Format("Scene '{0}' can't be deleted.", title));
        }

        // The view leaves a slide of the scene before the scene goes.
        if (storylineContext.CurrentSlide?.Scene == scene)
        {
            ISlide? next = project.Scenes.Where(other => other != scene).SelectMany(other => other.Slides).FirstOrDefault();
            if (next is null)
            {
                EnsureStoryView();
            }

            storylineContext.CurrentSlide = next;
        }

        project.Scenes.Remove(scene);
        return SceneOperationOutcome.Success(id, title, Format("Deleted scene '{0}'.", title));
    }

    public SceneOperationOutcome SetStartingScene(IProject project, IScene scene, IUndoGroup undoGroup)
    {
        if (project.Primary == scene)
        {
            return SceneOperationOutcome.Failure(scene.UniqueKey, scene.DisplayName, Format("Scene '{0}' is already the starting scene.", scene.DisplayName));
        }

        undoGroup.Add(new PrimarySceneHistoryData(project));
        project.Primary = scene;
        return SceneOperationOutcome.Success(scene.UniqueKey, scene.DisplayName, Format("Scene '{0}' is now the starting scene.", scene.DisplayName));
    }

    public SceneOperationOutcome SetCollapsed(IScene scene, bool collapsed)
    {
        return storylineContext.TrySetStoryViewSceneCollapsed(scene, collapsed)
            ? SceneOperationOutcome.Success(scene.UniqueKey, scene.DisplayName, Format(collapsed ? "Collapsed scene '{0}'." : "Expanded scene '{0}'.", scene.DisplayName))
            : SceneOperationOutcome.Failure(scene.UniqueKey, scene.DisplayName, "Scenes can be collapsed or expanded only in story view.");
    }

    public IReadOnlyList<SceneOperationOutcome> ReorderScenes(IProject project, IReadOnlyList<SceneUpdateModel> items)
    {
        IScenes scenes = project.Scenes;
        Dictionary<string, IScene> sceneMap = scenes.ToDictionary(scene => scene.UniqueKey, StringComparer.OrdinalIgnoreCase);
        string[] finalIds = JqSceneReorderPlan.BuildFinalSceneIds(scenes, items);

        for (int i = 0; i < finalIds.Length; i++)
        {
            // Setting Index shifts the other scenes, so the order is read again on each pass.
            IScene current = scenes.OrderBy(scene => scene.Index).ElementAt(i);
            if (!string.Equals(current.UniqueKey, finalIds[i], StringComparison.OrdinalIgnoreCase))
            {
                sceneMap[finalIds[i]].Index = i;
            }
        }

        return items
            .Select(item => sceneMap[item.Id!.Trim()])
            .Select(scene => SceneOperationOutcome.Success(scene.UniqueKey, scene.DisplayName, Format("Moved scene '{0}' to position {1}.", scene.DisplayName, scene.Index + 1)))
            .ToList();
    }

    private static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
}
