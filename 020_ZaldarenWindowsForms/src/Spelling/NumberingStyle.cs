/*
 * Flag values for list numbering punctuation and continuation, stored in separate bits.
 */
using System;

namespace Zaldaren.Windows.Forms.Spelling
{
	[Flags]
	public enum NumberingStyle
	{
		Indeterminate = -1,
		RightParenthesis = 0x00000000,
		EncloseInParenthesis = 0x00000100,
		Period	= 0x00000200,
		/// <summary>
		/// None is the combination of two flags: 0x100 | 0x200 gives 0x300.
		/// </summary>
		None =  EncloseInParenthesis | Period,
		Continue = 0x00000400,
		Start = 0x00008000,
	}
}
