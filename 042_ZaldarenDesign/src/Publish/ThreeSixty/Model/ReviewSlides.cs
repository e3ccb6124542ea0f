/*
 * Lists a project's reviewable slides: the slides of all scenes with draw slides removed, followed
 * by the slide bank's slides. Each slide is mapped to a ReviewSlide from its unique key, name and
 * slide number. The query is rebuilt and runs lazily on every enumeration.
 */
using System.Linq;
using System.Collections;
using Zaldaren.Player;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

internal sealed class ReviewSlides : IEnumerable<IThreeSixtyReviewSlide>
{
    private readonly IProject project;

    public ReviewSlides(IProject project) => this.project = project;

    public IEnumerator<IThreeSixtyReviewSlide> GetEnumerator()
    {
        var slides = project.Scenes
            .SelectMany(scene => scene.GetSlides())
            .Where(slide => slide is not IPlayerSlideDraw)
            .Cast<ISlide>();

        // A project with no slide bank adds no slides instead of throwing.
        var slideBankSlides = (project.SlideBank?.GetSlides(null) ?? Enumerable.Empty<IPlayerSlide>()).Cast<ISlide>();

        var combinedSlides = slides.Concat(slideBankSlides);

        return combinedSlides
            .Select(slide => new ReviewSlide(slide.UniqueKey, slide.Name, slide.SlideNumber))
            .GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
