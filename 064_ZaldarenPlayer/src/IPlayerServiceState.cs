/*
 * Exposes read-only flags for the current output or preview mode: scrubbing, previewing,
 * interaction or frame only, iOS, HTML5 and MP4. It also says whether Next button navigation is
 * honored.
 */
namespace Zaldaren.Player;

public interface IPlayerServiceState
{
    bool Scrubbing { get; }

    bool Previewing { get; }

    bool InteractionOnly { get; }

    bool FrameOnly { get; }

    bool iOS { get; }

    bool Html5 { get; }

    bool MP4 { get; }

    bool HonorNextButtonNavigation { get; }
}
