namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.IO;

	using ICSharpCode.SharpZipLib.Zip;

	using Zaldaren.Doubles.IO;

	/// <summary>
	/// Opens an installed character package file as a password-protected zip.
	/// </summary>
	internal sealed class CharacterData : Internal.CharacterData
	{
		private readonly IFileSystem fileSystem;
		private readonly string packageFilePath;

		public CharacterData(IFileSystem fileSystem, string packageFilePath)
		{
			this.fileSystem = fileSystem;
			this.packageFilePath = packageFilePath;
		}

		protected override ZipFile OpenZip(string password)
		{
			return new ZipFile(fileSystem.FileOpen(packageFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Password = password,
				IsStreamOwner = true
			};
		}
	}
}
