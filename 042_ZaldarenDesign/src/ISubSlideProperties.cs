namespace Zaldaren.Design;

public interface ISubSlideProperties : IResetable, IHasRole
{
    /// <summary>
    /// Gets or sets a value indicating whether all the items associated with this sublayer will be hidden in an extended time if other objects are active.
    /// This is useful for in-slide-quizzes.
    /// </summary>
    bool HideAllDuringExtendedTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether all the items associated with this sublayer will be hidden once the sublayer time has ended.
    /// </summary>
    bool HideAtTimeEnd { get; set; }

    /// <summary>
    /// Gets or sets the model and tone property for the page.
    /// </summary>
    bool Modal { get; set; }

    /// <summary>
    /// Gets or sets whether the main timeline plays when this slide is activated.
    /// </summary>
    bool PauseMainTimeline { get; set; }

    /// <summary>
    /// Gets or sets the seek mode.
    /// </summary>
    Zaldaren.Enums.SeekMode SeekMode { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether all other shapes on other timelines show be hidden.
    /// </summary>
    bool StopOtherSubSlides { get; set; }

    /// <summary>
    /// How the layer is presented at runtime.
    /// </summary>
    Zaldaren.Enums.SlideLayerPresentAs PresentAs { get; set; }

    /// <summary>
    /// Gets or sets the shape that this shape is labeled by.
    /// </summary>
    Zaldaren.Design.IShape LabeledBy { get; set; }

    /// <summary>
    /// Gets or sets the shape that this shape is described by.
    /// </summary>
    Zaldaren.Design.IShape DescribedBy { get; set; }
}
