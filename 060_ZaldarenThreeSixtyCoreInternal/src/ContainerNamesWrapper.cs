/*
 * Supplies fixed container names for manifests and stored content through IContainerNames; each
 * property returns the same constant string on every call, so the names stay stable across runs.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System.Security.Cryptography;
    using Zaldaren.Ioc;
    using Zaldaren.Configuration;

    internal sealed class ContainerNamesWrapper : IContainerNames
    {
        /// <summary>
        /// Every name here is an eight-character uppercase hexadecimal string.
        /// </summary>
        public string ManifestsContainer => "5C65FD00";

        public string CharacterManifest => "3B6B8029";
        
        public string TemplateManifest => "6490AC8B";

        public string ReviewManifest => "F419D092";

        public string ProductManifest => "4577F73E";

        public string TeamMediaFolderManifest => "D409EA2B";
        
        public string TeamFolderManifest => "3E93C28B";
        
        public string TeamTemplateManifest => "96B98CD4";
        
        public string NotificationManifest => "D620EA5F";
        
        public string ContentLibraryCharacters => "E3EC1FC7";

        public string ContentLibraryTemplates => "9238EFC2";

        public string Review => "CB12D66E";

        public string ReviewBackups => "7BD91A73";

        public string TeamMediaFolders => "22309ED2";
        
        public string TeamTemplates => "69B4262C";
    }
}
