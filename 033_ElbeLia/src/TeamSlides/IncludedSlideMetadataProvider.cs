/*
 * Turns three slide selections (the whole project, the current scene or the selected slides) into
 * slide metadata. It converts slide Guids to strings and matches them against the project's scene
 * metadata.
 */
using System.Collections.Generic;
using System.Linq;
namespace ElbeLia.TeamSlides;

using Zaldaren.Design;
using Zaldaren.Model;

internal sealed class IncludedSlideMetadataProvider : IIncludedSlideMetadataProvider
{
    private readonly IIncludedSlides includedSlides;

    private readonly IProjectProvider projectProvider;

    public IncludedSlideMetadataProvider(IIncludedSlides includedSlides, IProjectProvider projectProvider)
    {
        this.includedSlides = includedSlides;
        this.projectProvider = projectProvider;
    }

    /// <summary>
    /// Question bank slides are left out of the whole-project set.
    /// </summary>
    public IEnumerable<ISlideMetadata> GetEntireProject() =>
        this.GetSlideMetadata(
            this.projectProvider.Project.GetAllScenes()
                .SelectMany(scene => scene.Slides.Where(slide => !slide.IsQuestionBankSlide))
                .Select(slide => slide.Guid.ToString()));

    public IEnumerable<ISlideMetadata> GetSelectedScene() =>
        this.GetSlideMetadata(this.includedSlides.SelectedScene.Select(slide => slide.Guid.ToString()));

    public IEnumerable<ISlideMetadata> GetSelectedSlides() =>
        this.GetSlideMetadata(this.includedSlides.SelectedSlides.Select(slide => slide.Guid.ToString()));

    #region Private Methods

    /// <summary>
    /// Deferred: the project is read when the result is enumerated. Output follows SceneMetadatas
    /// order rather than input order, and duplicate ids produce no duplicate metadata.
    /// </summary>
    private IEnumerable<ISlideMetadata> GetSlideMetadata(IEnumerable<string> slideIds) =>
        this.projectProvider.Project.SceneMetadatas.SelectMany(
            scene =>
                scene.SlideMetadatas.Where(slide => slideIds.Contains(slide.Id)));

    #endregion
}
