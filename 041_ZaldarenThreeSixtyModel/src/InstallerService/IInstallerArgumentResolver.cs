/*
 * Builds InstallerArguments from the installer service's own version and family, plus the target
 * product family, channel, operation, mode and architecture, with an optional install location.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService;

using Zaldaren.Model;
using System;

public interface IInstallerArgumentResolver
{
    InstallerArguments GetArguments(
        Version installerServiceVersion,
        ProductFamily installerServiceFamily,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        System.Runtime.InteropServices.Architecture platformArchitecture,
        string installLocation = ""
    );
}
