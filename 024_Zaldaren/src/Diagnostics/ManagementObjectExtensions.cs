using System.Management;

namespace Zaldaren.Diagnostics;

internal static class ManagementObjectExtensions
{
    /// <summary>
    /// The property's value, or null when the WMI class has no such property (older systems lack
    /// some of them).
    /// </summary>
    public static object? TryGetValue(this ManagementBaseObject managementObject, string propertyName)
    {
        try
        {
            return managementObject[propertyName];
        }
        catch (ManagementException)
        {
            return null;
        }
    }
}
