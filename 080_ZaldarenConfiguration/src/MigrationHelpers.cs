namespace Zaldaren.Configuration;

/// <summary>
/// Helper methods for cross-platform migration
/// </summary>
public static class MigrationHelpers
{
    /// <summary>
    /// Always returns true, so every branch guarded by it is taken on this build.
    /// </summary>
    public static bool IsFrameworkOrWindows()
    {
        return true;
    }
}
