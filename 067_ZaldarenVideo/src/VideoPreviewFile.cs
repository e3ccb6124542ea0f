using System.IO;
using Zaldaren.IO;

namespace Zaldaren.Video
{
	/// <summary>
	/// Creates the *preview* file path of a file, including file copy to ensure locking
	/// does not impact the original file.
	/// </summary>
	internal static class VideoPreviewFile
	{
		/// <summary>
		/// Each call makes a new temporary copy with the source's extension, such as ".mp4". This
		/// method never deletes it.
		/// </summary>
		public static string Create(string sourceFilePath) {
			// Create the preview path/file
			string previewFilePath = PathHelper.GetTempFileName(Path.GetExtension(sourceFilePath));

			// Copy the source file into the preview folder (to ensure file locking doesn't hurt).
			File.Copy(sourceFilePath, previewFilePath);

			return previewFilePath;
		}
	}
}
