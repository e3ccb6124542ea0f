/*
 * Declares a callback that receives a progress value as an int.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void UpdateProgressDelegate(int value);
	
}
