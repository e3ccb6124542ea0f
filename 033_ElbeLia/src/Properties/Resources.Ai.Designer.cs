namespace ElbeLia.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{
    public static string AiDialogModeKnowledgeCheckTitle
    {
        get
        {
            return ResourceManager.GetString("AiDialogModeKnowledgeCheckTitle", resourceCulture);
        }
    }

    public static string AiDialogModeSummaryTitle
    {
        get
        {
            return ResourceManager.GetString("AiDialogModeSummaryTitle", resourceCulture);
        }
    }

    public static string AiDialogModeQuizTitle
    {
        get
        {
            return ResourceManager.GetString("AiDialogModeQuizTitle", resourceCulture);
        }
    }

    public static string AiDialogModeModifyQuestionTitle
    {
        get
        {
            return ResourceManager.GetString("AiDialogModeModifyQuestionTitle", resourceCulture);
        }
    }

    public static string AiDialogModeAddQuestionTitle
    {
        get
        {
            return ResourceManager.GetString("AiDialogModeAddQuestionTitle", resourceCulture);
        }
    }

    public static string Ai3DGenerationImportImagesMax
    {
        get
        {
            return ResourceManager.GetString("Ai3DGenerationImportImagesMax", resourceCulture);
        }
    }

    public static string Ai3DGenerationInvalidFileType
    {
        get
        {
            return ResourceManager.GetString("Ai3DGenerationInvalidFileType", resourceCulture);
        }
    }

    public static string Ai3DGenUploadImageMessage
    {
        get
        {
            return ResourceManager.GetString("Ai3DGenUploadImageMessage", resourceCulture);
        }
    }
}
