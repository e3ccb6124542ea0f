using System.ComponentModel;
using System.Linq;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Snapshot of the whole project for the assistant: its scenes (with their slides when the scene args
/// ask for them) and its content master slides (when the master slide args ask for them).
/// </summary>
internal sealed class ProjectContext
{
    internal ProjectContext()
    {
    }

    public ProjectContext(IProject project, ProjectContextArgs args)
    {
        if (args?.SceneContextArgs != null)
        {
            Scenes = project.GetAllScenes()
                .Select(scene => new SceneContext(scene, args.SceneContextArgs.SlideBaseContextArgs))
                .ToArray();
        }

        if (args?.MasterSlideContextArgs != null)
        {
            var contentMasters = ProjectModelHelper.GetContentMasters(project).ToList();
            MasterSlides = contentMasters
                .Select(master => SlideModelFactory.CreateMaster(master, args.MasterSlideContextArgs, contentMasters))
                .ToArray();
        }
    }

    [Description("The scenes of the project in Story View order")]
    public SceneContext[] Scenes { get; internal set; }

    [Description("The project's master slides with their layouts")]
    public MasterSlideModel[] MasterSlides { get; internal set; }
}
