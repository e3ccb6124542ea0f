/*
 * Lists the actions a three-state button can trigger, with None as the default value zero.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public enum ThreeStateButtonAction
	{
		None,
		Play,
		Pause,
		Stop,
		Record,
		LoopPlay,
	}
}
