namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the BrowserWindowType values.
/// </summary>
public static class BrowserWindowTypeInfo
{
    public static string GetDescription(this BrowserWindowType browserWindowType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.BrowserWindowType>(browserWindowType, DataModel.Enums.BrowserWindowTypeInfo.GetDescription);
}
