/*
 * Publishes a video by copying the source file unchanged into the content folder, registering the
 * copy with the player service and marking it as external.
 */
using System.IO;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Player;

namespace Zaldaren.Design.Video.Publish.Encoding
{
	internal sealed class CopyInputVideoPublishingEncoder : IVideoPublishingEncoder
	{
		public EncodeAndSaveResults EncodeAndSave(VideoPublishArgs e)
		{
			string ext = Path.GetExtension(e.SourceFilePath);
			// e.g. VideoKey abc with source clip.mov gives video_abc.mov. That one name fills all
			// three result names, and an existing file is overwritten.
			string fileName = Path.ChangeExtension("video_" + e.VideoKey, ext);
			string outPath = Path.Combine(e.Service.ContentFolder, fileName);
			File.Copy(e.SourceFilePath, outPath, true);
			e.Service.AddFile(outPath);

			var output = new EncodeAndSaveResults(fileName, fileName, fileName)
			{
				VideoType = eVideoType.External
			};

			return output;
		}
	}
}
