/*
 * Wraps a layer stack so that its stage context falls back to the image given at construction
 * whenever the base stage context is null.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using Zaldaren.Drawing.Imaging;
#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

public sealed class SlideMasterStripLayers : Layers
{
    private IImageContext _stagecontext;

    /// <summary>
    /// Setting writes only to the base, so assigning null makes the getter return the constructor's
    /// image again.
    /// </summary>
    public override IImageContext StageContext { get => base.StageContext ?? _stagecontext; set => base.StageContext = value; }

    public SlideMasterStripLayers(IImageContext image)
        : base(image)
    {
        _stagecontext = image;
    }
}
