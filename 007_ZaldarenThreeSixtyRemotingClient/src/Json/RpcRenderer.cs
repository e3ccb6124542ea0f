/*
 * Renders characters and poses in a remote process and returns the results as streams. Every
 * method blocks on the matching RPC helper call through the JoinableTaskFactory and receives the
 * image as a byte array. It wraps that array in a new MemoryStream, or returns null when the
 * helper sends null. One object serves the meta, illustrated and photographic renderer interfaces,
 * so all of them share one helper proxy.
 */
using System.IO;
using System.Linq.Expressions;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal sealed class RpcRenderer : ICharacterMetaRenderer, IIllustratedCharacterRenderer, IPhotographicCharacterRenderer
	{
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcRendererHelper helper;

		public RpcRenderer(JoinableTaskFactory jtf, RpcClient client)
		{
			this.jtf = jtf;
			this.helper = client.GetRpcImplementation<IRpcRendererHelper>();
		}

		public Stream Render(string characterId, CropType cropType)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderAsync(characterId, cropType));
			// Null means the remote side produced no image, so callers must check before reading
			// the stream.
			if (bitmap == null) return null;

			// The stream wraps the received array, so its position starts at 0 and its length
			// equals the byte count.
			return new MemoryStream(bitmap);
		}

		public Stream RenderHeadMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderHeadMetafileAsync(characterId, expression, perspective));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}

		public Stream RenderMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderMetafileAsync(characterId, expression, pose, perspective, cropType));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}

		/// <summary>
		/// maxDimension is passed on unchanged; no range check is made here.
		/// </summary>
		public Stream RenderHeadBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective, int maxDimension)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderHeadBitmapAsync(characterId, expression, perspective, maxDimension));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}

		public Stream RenderBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderBitmapAsync(characterId, expression, pose, perspective, cropType, maxDimension));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}

		/// <summary>
		/// Photographic overload: it takes a pose id string in place of the illustrated expression,
		/// pose and perspective values.
		/// </summary>
		public Stream Render(string characterId, string poseId, CropType cropType)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderAsync(characterId, poseId, cropType));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}

		/// <summary>
		/// Works the same way as Render with a pose id, but calls the helper's thumbnail method.
		/// </summary>
		public Stream RenderThumbnail(string characterId, string poseId, CropType cropType)
		{
			byte[] bitmap = this.jtf.Run(() => this.helper.RenderThumbnailAsync(characterId, poseId, cropType));
			if (bitmap == null) return null;

			return new MemoryStream(bitmap);
		}
	}
}
