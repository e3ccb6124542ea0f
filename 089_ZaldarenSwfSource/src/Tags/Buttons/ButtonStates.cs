namespace Zaldaren.SwfSource.Tags.Buttons
{
	/// <summary>
	/// The states in which a button record is shown.
	/// </summary>
	[System.Flags]
	public enum ButtonStates : byte
	{
		Up = 1,
		Over = 2,
		Down = 4,
		HitTest = 8,
	}
}
