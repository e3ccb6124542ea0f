/*
 * Renders a photographic character, or its thumbnail. It looks up the character's meta in the
 * library, asks the creator for an object built from that meta, and forwards the request to that
 * object.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.IO;

	using Zaldaren.ThreeSixty.Model;

	internal sealed class PhotographicCharacterRenderer : IPhotographicCharacterRenderer
	{
		private readonly ICharacterLibrary characterLibrary;

		private readonly ICharacterCreator characterCreator;

		public PhotographicCharacterRenderer(ICharacterLibrary characterLibrary, ICharacterCreator characterCreator)
		{
			this.characterCreator = characterCreator;
			this.characterLibrary = characterLibrary;
		}

		public Stream Render(string characterId, string poseId, CropType cropType)
		{
			// The created object must implement IPhotographicCharacterRenderer, or the cast throws
			// InvalidCastException. A new object is created on every call.
			return ((IPhotographicCharacterRenderer)this.characterCreator.Create(this.characterLibrary.Metas.SingleById(characterId))).Render(characterId, poseId, cropType);
		}

		public Stream RenderThumbnail(string characterId, string poseId, CropType cropType)
		{
			// Uses the same lookup, creation and cast as Render, but requests the thumbnail
			// stream.
			return ((IPhotographicCharacterRenderer)this.characterCreator.Create(this.characterLibrary.Metas.SingleById(characterId))).RenderThumbnail(characterId, poseId, cropType);
		}
	}
}
