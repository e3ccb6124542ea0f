/*
 * Declares the call that turns product, channel, operation, mode and architecture into installer
 * command-line text with optional embedded pipe data; an empty installLocation means no install
 * folder is passed.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    using System.Runtime.InteropServices;
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Model;

    internal interface IInstallerArgumentResolver
    {
        InstallerArguments GetArguments(
            ProductFamily family,
            ProductChannel channel,
            ProductInstallOperation operation,
            ProductInstallMode mode,
            Architecture platformArchitecture,
            string installLocation = "");
    }
}
