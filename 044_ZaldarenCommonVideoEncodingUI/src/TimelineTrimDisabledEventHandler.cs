/*
 * Declares a parameterless callback raised when trimming is disabled.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void TimelineTrimDisabledEventHandler();
}
