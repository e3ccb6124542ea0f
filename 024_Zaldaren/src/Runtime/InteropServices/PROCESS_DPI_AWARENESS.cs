namespace Zaldaren.Runtime.InteropServices
{
	/// <remarks>
	/// Values match the Win32 enumeration that GetProcessDpiAwareness returns.
	/// </remarks>
	public enum PROCESS_DPI_AWARENESS
	{
		PROCESS_DPI_UNAWARE = 0,
		PROCESS_SYSTEM_DPI_AWARE = 1,
		PROCESS_PER_MONITOR_DPI_AWARE = 2,
	}
}
