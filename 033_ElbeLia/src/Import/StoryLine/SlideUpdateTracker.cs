/*
 * Pairs each slide from the given array, in array order, with the slide carried by each incoming
 * add event, recording the pair and invoking the progress callback.
 */
using System.Collections.Generic;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Import.StoryLine;

/// <summary> Stores both the old and new slide </summary>
internal sealed class SlideUpdateTracker
{
    private readonly System.Action updateProgress;
    private readonly Queue<ISlide> queue;
    public readonly List<(ISlide OldSlide, ISlide NewSlide)> updatedSlides = new List<(ISlide OldSlide, ISlide NewSlide)>();

    public SlideUpdateTracker(ISlide[] slides, System.Action updateFunc)
    {
        updateProgress = updateFunc;
        queue = new Queue<ISlide>(slides);
    }

    public void SlideAdded(object sender, ItemEventArgs<ISlide> e)
    {
        // Once every old slide has been paired, further add events are ignored and progress is not
        // reported.
        if (queue.Count == 0) return;
        var old = queue.Dequeue();
        updatedSlides.Add(new(old,e.Value));        
        updateProgress();
    }
}
