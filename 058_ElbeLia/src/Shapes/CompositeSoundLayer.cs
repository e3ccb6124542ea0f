/*
 * Supplies the stage icon for a composite sound layer: AI sounds get one of four icons by sound
 * type and caption presence, others use the base icon.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Shared;

namespace ElbeLia.Shapes
{
	public sealed class CompositeSoundLayer : SoundLayer
	{
		public CompositeSoundLayer(Layers layers, IShape shape) : base(layers, shape)
		{
		}

		protected override Image GetSharedImage()
		{
			// Matches only AI-sourced composite sounds; text-to-speech and plain file sounds take
			// the base image.
			if (Shape is CompositeSound { SoundSourceType: SoundSourceType.Ai } compSound)
			{
				return SR.GetSharedImage(
					compSound.SoundType == AiSoundType.TextToSpeech
						? compSound.HasCaptions ? SharedImages.AiSoundLayerTtsWithCcStageIcon32x32 : SharedImages.AiSoundLayerTtsStageIcon32x32
						: compSound.HasCaptions ? SharedImages.AiSoundLayerSfxWithCcStageIcon32x32 : SharedImages.AiSoundLayerSfxStageIcon32x32);
			}

			return base.GetSharedImage();
		}
	}
}
