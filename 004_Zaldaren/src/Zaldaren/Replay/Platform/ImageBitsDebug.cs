/*
 * Holds one Scaler, built once from a fixed constant and shared statically.
 */
namespace Zaldaren.Replay.Platform
{
	class ImageBitsDebug
	{
		public ImageBitsDebug()
		{
		}
		
		static readonly Scaler m_scale = new Scaler(786448);
	}
}
