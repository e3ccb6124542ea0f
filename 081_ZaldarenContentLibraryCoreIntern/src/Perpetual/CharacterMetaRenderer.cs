namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.IO;

	using Zaldaren.Doubles.IO;
	using Zaldaren.IO;
	using Zaldaren.ThreeSixty.Model;

	/// <summary>
	/// Reads an installed character's thumbnail for a crop from the installed thumbnails archive,
	/// where each character's thumbnails stand in a folder named by its id.
	/// </summary>
	internal sealed class CharacterMetaRenderer : ICharacterMetaRenderer
	{
		private readonly IFileSystem fileSystem;
		private readonly IInstalledCharacters installedCharacters;
		private readonly IStreamContainerFactory streamContainerFactory;

		public CharacterMetaRenderer(IFileSystem fileSystem, IInstalledCharacters installedCharacters, IStreamContainerFactory streamContainerFactory)
		{
			this.fileSystem = fileSystem;
			this.installedCharacters = installedCharacters;
			this.streamContainerFactory = streamContainerFactory;
		}

		/// <summary>
		/// Returns null when the archive or the thumbnail is missing; the caller owns the returned
		/// stream.
		/// </summary>
		public Stream Render(string characterId, CropType cropType)
		{
			if (!fileSystem.FileExists(installedCharacters.ThumbnailsFilePath))
			{
				return null;
			}

			using (var container = streamContainerFactory.Open(fileSystem.FileOpen(installedCharacters.ThumbnailsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
			{
				var entry = container.FindEntry(characterId + "/" + cropType.GetFileName(), true);
				if (entry == null)
				{
					return null;
				}

				var thumbnail = new MemoryStream();
				using (var stream = entry.Open())
				{
					stream.CopyTo(thumbnail);
				}

				thumbnail.Position = 0;
				return thumbnail;
			}
		}
	}
}
