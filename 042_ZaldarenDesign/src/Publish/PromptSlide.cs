/*
 * Base for the prompt slides. Subclasses supply only the Id and the slide object. Every other
 * slide member reports no view tracking, no outline entry, no layers, shapes or progress steps,
 * and an empty publish string whose setter discards what it is given.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

public abstract class PromptSlide : InfiniteLifetimeMarshalByRefObject, IPlayerSlide
{
    public abstract string Id { get; }
    public abstract bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer);

    public bool TrackViews => false;
    public bool IncludeInOutline => false;

    public string PublishString
    {
        get => string.Empty;
        set { /* ignore value */ }
    }

    public IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service) => [];

    public IList<IPlayerShape> GetShapes(IPlayerService service) => [];

    public void AssignTabOrderForPublish()
    {
        //do nothing
    }

    public ProgressCounts GetProgressStepCounts(IPlayerServiceState service) => ProgressCounts.Zero();

    public void OnWrite(IPlayerService service, bwSlideBase slideBase)
    {
        //do nothing
    }
}
