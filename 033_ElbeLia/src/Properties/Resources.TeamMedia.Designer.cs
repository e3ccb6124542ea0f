namespace ElbeLia.Properties;

/// <summary>
///   The team media library's strings (upload progress, warnings, connection state).
/// </summary>
public partial class Resources
{

    public static string TeamMediaGenericErrorMessage
    {
        get
        {
            return ResourceManager.GetString("TeamMediaGenericErrorMessage", resourceCulture);
        }
    }

    public static string TeamMediaNoInternetConnectionMarquee
    {
        get
        {
            return ResourceManager.GetString("TeamMediaNoInternetConnectionMarquee", resourceCulture);
        }
    }

    public static string TeamMediaNoServiceMarquee
    {
        get
        {
            return ResourceManager.GetString("TeamMediaNoServiceMarquee", resourceCulture);
        }
    }

    public static string TeamMediaProgressUploadingSingular
    {
        get
        {
            return ResourceManager.GetString("TeamMediaProgressUploadingSingular", resourceCulture);
        }
    }

    public static string TeamMediaProgressUploading
    {
        get
        {
            return ResourceManager.GetString("TeamMediaProgressUploading", resourceCulture);
        }
    }

    public static string TeamMediaUploadFailureSummarySingular
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadFailureSummarySingular", resourceCulture);
        }
    }

    public static string TeamMediaUploadFailureSummary
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadFailureSummary", resourceCulture);
        }
    }

    public static string TeamMediaUploadCanceledSingular
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadCanceledSingular", resourceCulture);
        }
    }

    public static string TeamMediaUploadCanceled
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadCanceled", resourceCulture);
        }
    }

    public static string TeamMediaUploadCompleteSingular
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadCompleteSingular", resourceCulture);
        }
    }

    public static string TeamMediaUploadComplete
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadComplete", resourceCulture);
        }
    }

    public static string TeamMediaUploadError
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadError", resourceCulture);
        }
    }

    public static string TeamMediaUploadErrorInitializingFromPath
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadErrorInitializingFromPath", resourceCulture);
        }
    }

    public static string TeamMediaUploadErrorValidating
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadErrorValidating", resourceCulture);
        }
    }

    public static string TeamMediaUploadErrorUploading
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadErrorUploading", resourceCulture);
        }
    }

    public static string TeamMediaUploadErrorRemoteProcessing
    {
        get
        {
            return ResourceManager.GetString("TeamMediaUploadErrorRemoteProcessing", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToSharedWarningSingleFolder
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToSharedWarningSingleFolder", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToSharedSingleFile
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToSharedSingleFile", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToSharedMultipleFolders
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToSharedMultipleFolders", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToSharedMultipleFiles
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToSharedMultipleFiles", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToPrivateWarningSingleFolder
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToPrivateWarningSingleFolder", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToPrivateSingleFile
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToPrivateSingleFile", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToPrivateMultipleFolders
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToPrivateMultipleFolders", resourceCulture);
        }
    }

    public static string TeamMediaMoveSharedToPrivateMultipleFiles
    {
        get
        {
            return ResourceManager.GetString("TeamMediaMoveSharedToPrivateMultipleFiles", resourceCulture);
        }
    }

    public static string TeamMediaPermanentlyDeleteWarningSingleFolder
    {
        get
        {
            return ResourceManager.GetString("TeamMediaPermanentlyDeleteWarningSingleFolder", resourceCulture);
        }
    }

    public static string TeamMediaPermanentlyDeleteWarningSingleFile
    {
        get
        {
            return ResourceManager.GetString("TeamMediaPermanentlyDeleteWarningSingleFile", resourceCulture);
        }
    }

    public static string TeamMediaPermanentlyDeleteWarningMultipleFolders
    {
        get
        {
            return ResourceManager.GetString("TeamMediaPermanentlyDeleteWarningMultipleFolders", resourceCulture);
        }
    }

    public static string TeamMediaPermanentlyDeleteWarningMultipleFiles
    {
        get
        {
            return ResourceManager.GetString("TeamMediaPermanentlyDeleteWarningMultipleFiles", resourceCulture);
        }
    }

    public static string TeamMediaEmptyWarningMultipleItems
    {
        get
        {
            return ResourceManager.GetString("TeamMediaEmptyWarningMultipleItems", resourceCulture);
        }
    }
}
