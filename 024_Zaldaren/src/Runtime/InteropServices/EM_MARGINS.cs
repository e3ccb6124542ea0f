namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The wParam of EM_SETMARGINS: which margin the low and high words of lParam set.
	/// </summary>
	public enum EM_MARGINS
	{
		EC_LEFTMARGIN = 0x0001,
		EC_RIGHTMARGIN = 0x0002,
		EC_USEFONTINFO = 0xffff
	}
}
