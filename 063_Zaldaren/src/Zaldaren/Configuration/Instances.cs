/*
 * Static access point for a culture setting; its getter returns null.
 */
namespace Zaldaren.Configuration
{
    public static class Instances
    {
        public static ICultureSetting CultureSetting => null;
    }
}
