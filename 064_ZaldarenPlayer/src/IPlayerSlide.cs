using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zaldaren.Player;

/// <summary>
/// A slide with layers, progress counts and outline options.
/// </summary>
[ComVisible(false)]
public interface IPlayerSlide : IPlayerSlideBase, IPlayerProgress
{
    bool IncludeInOutline { get; }

    /// <summary>
    /// Required for the Clean Up Project and Publishing and Sharing UI
    /// </summary>
    string PublishString { get; set; }

    /// <summary>
    /// Whether views of the slide are tracked.
    /// </summary>
    bool TrackViews { get; }

    /// <summary>
    /// Builds the slide object inside the given container.
    /// </summary>
    bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer);

    /// <summary>
    /// Layers published with the slide.
    /// </summary>
    IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service);
}
