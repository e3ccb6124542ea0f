using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.BackgroundAudio;
using Design = Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Wraps the design project; each property builds new wrappers and lists on every read.
/// </summary>
internal sealed class ProjectWrapper : IProject
{
    private readonly ISlideWrapperService slideWrapperService;
    private readonly Design.IProject project;

    public IEnumerable<IMedia> BackgroundPlaylists => project.BackgroundAudio.Playlists
                                                             .Select(playlist => new BackgroundPlaylistWrapper(playlist)).ToList();

    /// <inheritdoc />
    public IEnumerable<IScene> Scenes =>
        project.Scenes.Select(scene => new SceneWrapper(scene, slideWrapperService)).Cast<IScene>().ToList();

    /// <inheritdoc />
    public IEnumerable<Zaldaren.Translation.ILanguage> Languages => project.Languages.ToList();

    /// <inheritdoc />
    public bool IsMultiLanguageProject => project.IsMultiLanguageProject;

    public ProjectWrapper(Design.IProject project, ISlideWrapperService slideWrapperService)
    {
        this.project = project;
        this.slideWrapperService = slideWrapperService;
    }

    /// <inheritdoc />
    public ISlide FindSlideFromGuid(Guid guid)
    {
        var slide = project.FindSlideFromGuid(guid);
        if (slide is null)
        {
            // Null for an unknown guid instead of wrapping null.
            return null;
        }
        return slideWrapperService.Get(slide);
    }
}
