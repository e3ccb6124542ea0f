using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the way a slide layer is being presented.
    /// </summary>
    [LocalizableDescription(typeof(SlideLayerPresentAsInfo))]
    public enum SlideLayerPresentAs
    {
        /// <summary>
        /// Layer is 0, so an unset value presents as a layer, not a dialog.
        /// </summary>
        Layer,
        Dialog
    }
}
