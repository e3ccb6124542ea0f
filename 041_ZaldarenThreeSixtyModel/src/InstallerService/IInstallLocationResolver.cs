/*
 * Turns a requested install location, together with a product family, channel and processor
 * architecture, into the folder to install into.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model.InstallerService;

public interface IInstallLocationResolver

{
    string GetInstallFolder(
        string installLocation,
        ProductFamily family,
        ProductChannel channel,
        System.Runtime.InteropServices.Architecture platformArchitecture
    );
}
