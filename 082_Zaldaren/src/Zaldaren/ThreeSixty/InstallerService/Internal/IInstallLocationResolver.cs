/*
 * Declares how an install folder is derived from a base location, product family, channel and
 * platform architecture.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    using System.Runtime.InteropServices;
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Model;

    internal interface IInstallLocationResolver
    {
        string GetInstallFolder(string installLocation, ProductFamily family, ProductChannel channel, Architecture platformArchitecture);
    }
}
