namespace Zaldaren.SwfSource.Tags
{
	/// <summary>
	/// The tag codes as numbers, for the tag constructors.
	/// </summary>
	public static class TagCodes
	{
		public const ushort End = (ushort)SwfTagCode.End;
		public const ushort ShowFrame = (ushort)SwfTagCode.ShowFrame;
		public const ushort DefineShape = (ushort)SwfTagCode.DefineShape;
		public const ushort DefineShape2 = (ushort)SwfTagCode.DefineShape2;
		public const ushort DefineShape3 = (ushort)SwfTagCode.DefineShape3;
		public const ushort DefineShape4 = (ushort)SwfTagCode.DefineShape4;
		public const ushort DefineBits = (ushort)SwfTagCode.DefineBits;
		public const ushort DefineBitsJpeg = (ushort)SwfTagCode.DefineBits;
		public const ushort DefineBitsJpeg2 = (ushort)SwfTagCode.DefineBitsJpeg2;
		public const ushort DefineBitsJpeg3 = (ushort)SwfTagCode.DefineBitsJpeg3;
		public const ushort DefineBitsLossless = (ushort)SwfTagCode.DefineBitsLossless;
		public const ushort DefineBitsLossless2 = (ushort)SwfTagCode.DefineBitsLossless2;
		public const ushort DefineButton = (ushort)SwfTagCode.DefineButton;
		public const ushort DefineButton2 = (ushort)SwfTagCode.DefineButton2;
		public const ushort DefineFont = (ushort)SwfTagCode.DefineFont;
		public const ushort DefineFont2 = (ushort)SwfTagCode.DefineFont2;
		public const ushort DefineFont3 = (ushort)SwfTagCode.DefineFont3;
		public const ushort DefineFont4 = (ushort)SwfTagCode.DefineFont4;
		public const ushort DefineText = (ushort)SwfTagCode.DefineText;
		public const ushort DefineText2 = (ushort)SwfTagCode.DefineText2;
		public const ushort DefineEditText = (ushort)SwfTagCode.DefineEditText;
		public const ushort DefineFontAlignZones = (ushort)SwfTagCode.DefineFontAlignZones;
		public const ushort CsmTextSettings = (ushort)SwfTagCode.CsmTextSettings;
		public const ushort DefineMovie = (ushort)SwfTagCode.DefineMovie;
		public const ushort DefineSprite = (ushort)SwfTagCode.DefineSprite;
		public const ushort DefineMorphShape = (ushort)SwfTagCode.DefineMorphShape;
		public const ushort DoAction = (ushort)SwfTagCode.DoAction;
		public const ushort DoInitAction = (ushort)SwfTagCode.DoInitAction;
		public const ushort AVM2Data = (ushort)SwfTagCode.DoAbc;
	}
}
