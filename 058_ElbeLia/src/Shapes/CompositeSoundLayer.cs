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
			// Custom clip images are used only for AI sound effects. All other sounds use the base
			// image.
			if (Shape is ICompositeSound { SoundSourceType: SoundSourceType.AiGeneratedSoundEffects } compSound)
			{
				return SR.GetSharedImage(
					compSound.SoundType == AiSoundType.TextToSpeech
						? compSound.HasCaptions ? SharedImages.TimelineTTSCaptionClip : SharedImages.TimelineTTSClip
						: compSound.HasCaptions ? SharedImages.TimelineSFXCaptionClip : SharedImages.TimelineSFXClip);
			}

			return base.GetSharedImage();
		}
	}
}
