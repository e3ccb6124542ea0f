/*
 * Extension that maps a SlideLayerPresentAs value to its Resources label: Layer and Dialog each
 * get their own string, and any other value throws ArgumentOutOfRangeException.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class SlideLayerPresentAsInfo
    {
        public static string GetDescription(this SlideLayerPresentAs presetAs)
        {
            switch (presetAs)
            {
                case SlideLayerPresentAs.Layer:
                    return Resources.PresentAsLayer;
                case SlideLayerPresentAs.Dialog:
                    return Resources.PresentAsDialog;
            }

            throw new System.ArgumentOutOfRangeException("presetAs");
        }
    }
}
