namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the BrowserWindowSize values.
/// </summary>
public static class BrowserWindowSizeInfo
{
    public static string GetDescription(this BrowserWindowSize browserWindowSize) =>
        DataModelEnumDescription.Describe<DataModel.Enums.BrowserWindowSize>(browserWindowSize, DataModel.Enums.BrowserWindowSizeInfo.GetDescription);
}
