namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the SlideLayerPresentAs values.
/// </summary>
public static class SlideLayerPresentAsInfo
{
    public static string GetDescription(this SlideLayerPresentAs slideLayerPresentAs) =>
        DataModelEnumDescription.Describe<DataModel.Enums.SlideLayerPresentAs>(slideLayerPresentAs, DataModel.Enums.SlideLayerPresentAsInfo.GetDescription);
}
