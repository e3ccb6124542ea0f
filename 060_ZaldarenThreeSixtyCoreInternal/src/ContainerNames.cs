/*
 * Holds fixed string names for storage containers as constants. One group names manifests and the
 * other names asset, media-folder and backup containers. The values are opaque identifiers, so
 * code that refers to a container must use the constant rather than a copied literal.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
	internal static class ContainerNames
	{
		public const string Manifests = "5C65FD00";
		public const string CharacterManifest = "3B6B8029";
		public const string TemplateManifest = "6490AC8B";
		public const string ReviewManifest = "F419D092";
		public const string ProductManifest = "4577F73E";
		public const string TeamMediaFolderManifest = "D409EA2B";
		public const string TeamFolderManifest = "3E93C28B";
		public const string TeamTemplateManifest = "96B98CD4";
		public const string NotificationManifest = "D620EA5F";
		public const string CharacterAssets = "E3EC1FC7";
		public const string TemplateAssets = "9238EFC2";
		public const string ReviewAssets = "CB12D66E";
		public const string TeamMediaFolders = "22309ED2";
		public const string TeamTemplateAssets = "69B4262C";
		public const string ReviewBackups = "7BD91A73";
	}
}
