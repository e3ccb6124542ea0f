namespace Zaldaren.SwfSource.Tags.Buttons
{
	/// <summary>
	/// The state transitions that run a button condition action.
	/// </summary>
	[System.Flags]
	public enum ButtonActionConditions : ushort
	{
		None = 0,
		IdleToOverUp = 1,
		OverUpToIdle = 2,
		OverUpToOverDown = 4,
		OverDownToOverUp = 8,
		OverDownToOutDown = 16,
		OutDownToOverDown = 32,
		OutDownToIdle = 64,
		IdleToOverDown = 128,
		OverDownToIdle = 256,
		OverOutToOutDown = OverDownToOutDown,
	}
}
