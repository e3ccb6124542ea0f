using System;

namespace Zaldaren.Windows.Forms.Spelling
{
	[Flags]
	public enum Numbering
	{
		/// <summary>
		/// Indeterminate is -1, all bits set, so flag tests on it always match.
		/// </summary>
		Indeterminate = -1,
		None	= 0,
		/// <summary>
		/// Values 1 to 7 are distinct codes, not independent bits, despite Flags.
		/// </summary>
		Bullet	= 0x00000001,
		Arabic	= 0x00000002,  // Arabic numbers (1, 2, 3, etc.)
		Lowercase= 0x00000003,  // Lowercase letters (a, b, c, etc.)
		Uppercase= 0x00000004,  // Uppercase letters (A, B, C, etc.)
		LowercaseRoman= 0x00000005,  // Lowercase Roman (i, ii, iii, etc.)
		UppercaseRoman= 0x00000006,  // Uppercase Roman (I, II, III, etc.)
		Unicode       = 0x00000007,  // Unicode character bullet.
	}
}
