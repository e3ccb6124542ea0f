/*
 * A new project is saved to the cloud only when all three flags are true.
 */
namespace ElbeLia.Commands.Overrides;

internal static class NewCloudProjectSave
{
    public static bool IsPending(
        bool isNew,
        bool defaultsToCloudSave,
        bool isCloudManagerAvailable)
    {
        return isNew && defaultsToCloudSave && isCloudManagerAvailable;
    }
}
