namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the BrowserControls values.
/// </summary>
public static class BrowserControlsInfo
{
    public static string GetDescription(this BrowserControls browserControls) =>
        DataModelEnumDescription.Describe<DataModel.Enums.BrowserControls>(browserControls, DataModel.Enums.BrowserControlsInfo.GetDescription);
}
