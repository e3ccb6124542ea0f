/*
 * Counts the progress steps of player content once, when constructed, and exposes the total as
 * Count. Slides from every scene and from the slide bank are walked. Each slide contributes its
 * own step counts and those of any layer that reports progress. Unless the service is scrubbing,
 * it also adds publishable shapes on the slide and its layers that report progress. The slide bank
 * itself adds one additional step when present.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Player;

public sealed class DefaultPlayerContentProgressCountProvider : IPlayerContentProgressCountProvider
{
    private readonly int count;

    /// <summary>
    ///     Gets the progress count.
    /// </summary>
    public int Count => count;

    public DefaultPlayerContentProgressCountProvider(IPlayerService playerService, IPlayerContent playerContent)
        : this(GetProgressCounts(playerService, playerContent), 0) { }

    /// <summary>
    ///     Allow for providing additional number of counts i.e. Intro Slide.
    /// </summary>
    public DefaultPlayerContentProgressCountProvider(ProgressCounts progressCounts, int additionalCounts)
    {
        // Extra counts go on top of the computed total, e.g. TotalCounts 10 with one intro slide
        // gives Count 11.
        count = progressCounts.TotalCounts + additionalCounts;
    }

    private static ProgressCounts GetProgressCounts(IPlayerService playerService, IPlayerContent playerContent)
    {
        var progressCounts = ProgressCounts.Zero();
        // GetScenes must return a collection, since it is not null-checked here, while the slide
        // bank and its slide list may be null.
        var scenes = playerContent.GetScenes(playerService);
        if (scenes.Count > 0)
        {
            foreach (var scene in scenes)
            {
                var slides = scene.GetSlides(playerService);
                progressCounts.Add(GetSlidesProgressCounts(playerService, slides));
            }
        }

        var slideBank = playerContent.GetSlideBank(playerService);
        if (slideBank != null)
        {
            // The bank counts as one step of its own even when it returns no slides.
            progressCounts.AdditionalStepCounts++;
            var slides = slideBank.GetSlides(playerService);
            if (slides != null)
            {
                progressCounts.Add(GetSlidesProgressCounts(playerService, slides));
            }
        }

        return progressCounts;
    }

    private static ProgressCounts GetSlidesProgressCounts(IPlayerService playerService, IEnumerable<IPlayerSlide> slides)
    {
        var progressCounts = ProgressCounts.Zero();
        foreach (var slide in slides)
        {
            // Null slides are skipped, and a slide may return null for its layers.
            if (slide != null)
            {
                GetSlideProgressCounts(playerService, slide, progressCounts);
                var layers = slide.GetSlideLayers(playerService);
                if (layers != null)
                {
                    foreach (var slideLayer in layers)
                    {
                        if (slideLayer is IPlayerProgress layer)
                        {
                            progressCounts.Add(layer.GetProgressStepCounts(playerService));
                        }

                        // While scrubbing, shape counts are left out, so only slide and layer
                        // counts add up.
                        if (!playerService.Scrubbing)
                        {
                            AddShapeCounts(playerService, slideLayer, progressCounts);
                        }
                    }
                }

                if (!playerService.Scrubbing)
                {
                    AddShapeCounts(playerService, slide, progressCounts);
                }
            }
        }

        return progressCounts;
    }

    private static void GetSlideProgressCounts(IPlayerService playerService, IPlayerSlide slide, ProgressCounts counts)
    {
        counts.Add(slide.GetProgressStepCounts(playerService));
    }

    private static void AddShapeCounts(IPlayerService playerService, IPlayerSlideBase slide, ProgressCounts counts)
    {
        // Shapes that cannot be published are dropped before the type filter, so they never add
        // steps.
        var shapes = slide.GetShapes(playerService).Where(shape => shape.CanPublish);
        foreach (var layer in shapes.OfType<IPlayerProgress>())
        {
            counts.Add(layer.GetProgressStepCounts(playerService));
        }
    }
}
