using Zaldaren.Doubles;
using System;
using System.Collections.Generic;

namespace Zaldaren.Analytics
{
    public interface ISystemInformation
    {
        /// <summary>
        /// DPI as a percentage of the standard baseline.
        /// </summary>
        float ScreenDpiPercent { get; }
        float ScreenDpi { get; }
        /// <summary>
        /// One entry per display; Primary marks the main one.
        /// </summary>
        IEnumerable<IScreen> Screens { get; }
        IEnumerable<IBrowser> InstalledBrowsers { get; }
        IBrowser DefaultBrowser { get; }
        IOperatingSystem OperatingSystem { get; }
        bool Is64BitOperatingSystem { get; }
        /// <summary>
        /// CLR version, which differs from the framework release number below.
        /// </summary>
        Version ClrVersion { get; }
        /// <summary>
        /// Release number reported by IFrameworkVersion.
        /// </summary>
        int FrameworkReleaseNumber { get; }
        /// <summary>
        /// Gets the total amount of physical memory (RAM) installed in the machine, in gigabytes (1024^3 bytes).
        /// </summary>
        double TotalPhysicalMemoryGigabytes { get; }
        /// <summary>
        /// Logical processor count.
        /// </summary>
        int ProcessorCount { get; }

        /// <summary>
        /// Gets the computer manufacturer, when available.
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// Gets the computer model, when available.
        /// </summary>
        string Model { get; }
    }
}
