namespace ElbeLia.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{

    public static string StorylineLabsRestartToEnable
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsRestartToEnable", resourceCulture);
        }
    }

    public static string StorylineLabsRestartToDisable
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsRestartToDisable", resourceCulture);
        }
    }

    public static string StorylineLabsDialogRestartToEnable
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsDialogRestartToEnable", resourceCulture);
        }
    }

    public static string StorylineLabsDialogRestartToDisable
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsDialogRestartToDisable", resourceCulture);
        }
    }

    public static string StorylineLabsErrorMessage
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsErrorMessage", resourceCulture);
        }
    }

    public static string StorylineLabsRestartButtonText
    {
        get
        {
            return ResourceManager.GetString("StorylineLabsRestartButtonText", resourceCulture);
        }
    }

    public static string OfflineLicensingInvalidLicenseMessage
    {
        get
        {
            return ResourceManager.GetString("OfflineLicensingInvalidLicenseMessage", resourceCulture);
        }
    }

    public static string OfflineLicensingInvalidLicenseCaption
    {
        get
        {
            return ResourceManager.GetString("OfflineLicensingInvalidLicenseCaption", resourceCulture);
        }
    }

    public static string OfflineLicensingLoadFromFileErrorMessage
    {
        get
        {
            return ResourceManager.GetString("OfflineLicensingLoadFromFileErrorMessage", resourceCulture);
        }
    }

    public static string OfflineLicensingLoadFromFileErrorCaption
    {
        get
        {
            return ResourceManager.GetString("OfflineLicensingLoadFromFileErrorCaption", resourceCulture);
        }
    }

    public static string AiSfxSettingsLengthSecond
    {
        get
        {
            return ResourceManager.GetString("AiSfxSettingsLengthSecond", resourceCulture);
        }
    }

    public static string AiSfxSettingsLengthSeconds
    {
        get
        {
            return ResourceManager.GetString("AiSfxSettingsLengthSeconds", resourceCulture);
        }
    }
}
