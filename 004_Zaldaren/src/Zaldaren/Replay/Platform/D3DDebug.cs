/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace Zaldaren.Replay.Platform
{
	internal class D3DDebug
	{
		public D3DDebug()
		{
		}
	}
}
