namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// The type byte in front of each value of a Push action.
	/// </summary>
	public enum PushType : byte
	{
		StringLiteral = 0,
		String = StringLiteral,
		Float = 1,
		Null = 2,
		Undefined = 3,
		Register = 4,
		Boolean = 5,
		Double = 6,
		Integer = 7,
		Int = Integer,
		Constant8 = 8,
		ConstantIndex = Constant8,
		Constant16 = 9,
	}
}
