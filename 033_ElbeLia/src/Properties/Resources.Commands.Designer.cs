namespace ElbeLia.Properties;

/// <summary>
///   The strings the ribbon commands read (result slide fields, 3D object, webcam, PowerPoint export).
/// </summary>
public partial class Resources
{

    public static string PassingScoreToolTip
    {
        get
        {
            return ResourceManager.GetString("PassingScoreToolTip", resourceCulture);
        }
    }

    public static string PowerPointExportDirectory
    {
        get
        {
            return ResourceManager.GetString("PowerPointExportDirectory", resourceCulture);
        }
    }

    public static string RecordAndWebcamDotDotDot
    {
        get
        {
            return ResourceManager.GetString("RecordAndWebcamDotDotDot", resourceCulture);
        }
    }

    public static string RibbonThreeDObjectCommandText
    {
        get
        {
            return ResourceManager.GetString("RibbonThreeDObjectCommandText", resourceCulture);
        }
    }

    public static string RibbonThreeDObjectCommandTextTooltip
    {
        get
        {
            return ResourceManager.GetString("RibbonThreeDObjectCommandTextTooltip", resourceCulture);
        }
    }

    public static string RibbonThreeDObjectTransactionName
    {
        get
        {
            return ResourceManager.GetString("RibbonThreeDObjectTransactionName", resourceCulture);
        }
    }

    public static string StartTimerColon
    {
        get
        {
            return ResourceManager.GetString("StartTimerColon", resourceCulture);
        }
    }

    public static string UserScore
    {
        get
        {
            return ResourceManager.GetString("UserScore", resourceCulture);
        }
    }

    public static string UserScoreToolTip
    {
        get
        {
            return ResourceManager.GetString("UserScoreToolTip", resourceCulture);
        }
    }
}
