using Zaldaren.Timeline.Interfaces.Model;
using HtmlAgilityPack;

namespace Zaldaren.Design;

public interface ISubSlide : ISlideBase, Zaldaren.Model.ISubSlideModel, ISubSlideProperties
{
    /// <summary>
    /// Parent slide that owns this layer.
    /// </summary>
    ISlide Slide { get; }

    ISubSlides SubSlides { get; }

    /// <summary>
    /// Gets if this layer uses the project or slide background.
    /// </summary>
    bool HasDefaultBackground { get; }

    /// <summary>
    /// When true the layer is drawn above other layers.
    /// </summary>
    bool TopMost { get; set; }

    /// <summary>
    /// objectRef is optional; null leaves the target reference to the implementation.
    /// </summary>
    Zaldaren.Bridgewater.Player.Actions.Navigation.bwActShowSlideLayer CreatebwActShowSlideLayer(string? objectRef = null);

    /// <summary>
    /// Master resolved directly for this layer, without the default-master fallback.
    /// </summary>
    IMasterSlide GetMasterSlideInternal();
}
