/*
 * Platform check consulted before Windows-only work; it returns true unconditionally.
 */
namespace Zaldaren.Configuration
{
    public static class MigrationHelpers
    {
        public static bool IsFrameworkOrWindows() { return true; }
    }
}
