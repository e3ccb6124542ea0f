namespace ElbeLia.Properties;

/// <summary>
///   Strings of the localization dialogs.
/// </summary>
public partial class Resources
{

    public static string HowToEditMultiLingualFileTitle
    {
        get
        {
            return ResourceManager.GetString("HowToEditMultiLingualFileTitle", resourceCulture);
        }
    }

    public static string HowToEditMultiLingualFileText
    {
        get
        {
            return ResourceManager.GetString("HowToEditMultiLingualFileText", resourceCulture);
        }
    }
}
