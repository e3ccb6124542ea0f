/*
 * Builds the folder passed to the installer from a base install location, a product family and a
 * release channel. Only the Stable, Beta and Canary channels add a channel suffix, and the Landara
 * family gets no family subfolder. If either name is empty, the code falls back to the base
 * location combined with the family name. On an x64 platform, " x64" is appended to whichever
 * folder results.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System.IO;
    using System.Runtime.InteropServices;
    using Zaldaren.Model;

    public sealed class InstallLocationResolver : IInstallLocationResolver
    {
        public string GetInstallFolder(string installLocation, ProductFamily family, ProductChannel channel, Architecture platformArchitecture)
        {
            var familyName = GetFamilyName(family);
            var channelName = GetChannelName(channel);
            string installFolder;
            if (string.IsNullOrEmpty(channelName) || string.IsNullOrEmpty(familyName))
            {
                // This shouldn't happen when installing, since we only update the InstallLocation for
                // non-Perpetual channels.
                installFolder = Path.Combine(installLocation, familyName!);
            }
            else
            {
                var directory = new DirectoryInfo(installLocation);
                var parent = directory.Parent?.FullName;
                // For example, base C:\Apps\Zaldaren with family F and channel Beta gives
                // C:\Apps\Zaldaren Beta\F. A root such as C:\ has no parent, so it gives C:\F
                // Beta.
                installFolder = parent != null
                    ? Path.Combine(parent, $"{directory.Name} {channelName}", familyName)
                    : Path.Combine(installLocation, $"{familyName} {channelName}");
            }

            if (platformArchitecture == Architecture.X64)
            {
                return installFolder + " x64";
            }

            return installFolder;
        }

        private string GetFamilyName(ProductFamily family)
        {
            // Landara yields an empty name, which sends GetInstallFolder down the fallback branch;
            // combining with an empty name there leaves the base location unchanged.
            return family == ProductFamily.Landara ? string.Empty : family.ToString();
        }

        private string GetChannelName(ProductChannel channel)
        {
            return channel switch
            {
                ProductChannel.Stable or
                ProductChannel.Beta or
                ProductChannel.Canary => channel.ToString(),
                _ => string.Empty
            };
        }
    }
}
