/*
 * Exposes the default browser and the set of installed browsers as IBrowser values.
 */
using Zaldaren.Doubles.Win32;
using System.Collections.Generic;

namespace Zaldaren.Analytics
{
    internal interface IInstalledBrowserInformation
    {
        IBrowser DefaultBrowser { get; }

        IEnumerable<IBrowser> InstalledBrowsers { get; }
    }
}
