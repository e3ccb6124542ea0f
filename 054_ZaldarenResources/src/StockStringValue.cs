namespace Zaldaren.Resources
{
    /// <summary>
    /// Names of stock strings that are looked up by name (StockResources.GetString(string)), for the
    /// callers that name them through this class. Written from its callers.
    /// </summary>
    public static class StockStringValue
    {
        public const string PreviewScene = "PreviewScene";

        public const string PreviewSlide = "PreviewSlide";

        public const string ProjectViewShortcutToolTip = "ProjectViewShortcutToolTip";
    }
}
