using System;
using System.Collections.Generic;

namespace Zaldaren.Bootstrapper.Application;

internal interface IInstallProperties
{
    string ApplicationName { get; }

    string PackageFileName { get; }

    Guid PackageUpgradeCode { get; }

    IEnumerable<string> ProcessNames { get; }

    IEnumerable<string> LaunchProcessInstallLocationRegistryKeys { get; }

    IEnumerable<string> LaunchProcessNames { get; }
}
