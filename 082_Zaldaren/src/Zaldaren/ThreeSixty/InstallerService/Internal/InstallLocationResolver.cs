/*
 * Builds an install folder path from a base location. Development, Preview and Staging channels
 * get a sibling folder suffixed with the channel name. The family name is added as a subfolder
 * unless the family is Zaldaren, and X64 adds a " x64" suffix to the end of the path.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    using System.IO;
    using System.Runtime.InteropServices;
    using Zaldaren.Model;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class InstallLocationResolver : IInstallLocationResolver
    {
        public string GetInstallFolder(string installLocation, ProductFamily family, ProductChannel channel, Architecture platformArchitecture)
        {
            var familyName = GetFamilyName(family);
            var channelName = GetChannelName(channel);
            // When family or channel has no name, the folder is just location\family; for
            // Zaldaren this is the location itself.
            var installFolder = (string.IsNullOrEmpty(channelName) || string.IsNullOrEmpty(familyName))
                ? Path.Combine(installLocation, familyName)
                : GetInstallFolderForChannel(installLocation, familyName, channelName);
            if (platformArchitecture == Architecture.X64)
            {
                // The suffix goes on the whole path, so ...\Foo becomes ...\Foo x64.
                return installFolder + " x64";
            }

            return installFolder;
        }

        /// <summary>
        /// Zaldaren maps to empty, so Path.Combine leaves the location as it is; any other family
        /// uses its enum name.
        /// </summary>
        private string GetFamilyName(ProductFamily family)
            => (family == ProductFamily.Zaldaren)
                ? string.Empty
                : family.ToString();

        /// <summary>
        /// Only Development, Preview and Staging produce a name; any other channel produces empty
        /// and gets no channel folder.
        /// </summary>
        private string GetChannelName(ProductChannel channel)
        {
            var channelName = channel switch
            {
                _ when channel == ProductChannel.Development || channel == ProductChannel.Preview || channel == ProductChannel.Staging => channel.ToString(),
                _ => string.Empty,
            };
            return channelName;
        }

        private string GetInstallFolderForChannel(string installLocation, string family, string channelName)
        {
            var directoryInfo = new DirectoryInfo(installLocation);
            var fullName = directoryInfo.Parent?.FullName;
            // Example: location C:\Apps\Tool, channel Preview, family Foo gives C:\Apps\Tool
            // Preview\Foo. A root location such as C:\ has no parent, so the channel goes on the
            // family folder instead, giving C:\Foo Preview.
            return fullName != null ? Path.Combine(fullName, directoryInfo.Name + " " + channelName, family) : Path.Combine(installLocation, family + " " + channelName);
        }
    }
}
