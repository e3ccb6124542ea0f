/*
 * Adapts a subslide to the player shape interface as an overlay. It counts as publishable only
 * while the subslide's appearance is visible, and it supplies no stage object or parent container.
 * It adds no events, animations or written output.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;

namespace Zaldaren.Design;

/// <summary>
/// Subslide background overlay.
/// </summary>
internal sealed class SubSlideBackground : IPlayerShape
{
    private readonly ISubSlide subslide;

    public SubSlideBackground(ISubSlide subSlide)
    {
        subslide = subSlide;
    }

    bool IPlayerShape.CanPublish
    {
        get
        {
            // Reads the subslide's visibility on each access rather than storing it.
            return subslide.Appearance.Visible;
        }
    }

    bwStageObject IPlayerShape.GetStageObject(IPlayerService service, bwSlideBase slide)
    {
        return null;
    }

    IPlayerContainer IPlayerShape.GetParentContainer
    {
        get
        {
            return null;
        }
    }

    void IPlayerShape.AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
    }

    void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
    {
    }

    public void OnWrite(IPlayerService service, bwStageObject stageObj)
    {
    }
}
