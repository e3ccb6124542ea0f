namespace ElbeLia.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{

    public static string ManualTranslationDuplicateLanguage
    {
        get
        {
            return ResourceManager.GetString("ManualTranslationDuplicateLanguage", resourceCulture);
        }
    }

    public static string ManualTranslationInvalidFileError
    {
        get
        {
            return ResourceManager.GetString("ManualTranslationInvalidFileError", resourceCulture);
        }
    }
}
