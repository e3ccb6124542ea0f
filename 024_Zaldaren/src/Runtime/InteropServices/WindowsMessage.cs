namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The WM_SYSCOMMAND commands (SC_) sent as a message's wParam.
	/// </summary>
	public static class WindowsMessage
	{
		public const int SC_MINIMIZE = 0xF020;
		public const int SC_RESTORE = 0xF120;
	}
}
