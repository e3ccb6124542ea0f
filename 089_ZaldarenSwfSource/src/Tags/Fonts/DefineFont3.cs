namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// The third font definition (tag code 75): the DefineFont2 layout, with a native font name.
	/// </summary>
	public sealed class DefineFont3 : DefineFont2
	{
		public DefineFont3() : base(TagCodes.DefineFont3)
		{
		}

		public string NativeFontName { get; set; }
	}
}
