namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The window-long indexes that GetWindowLongPtr reads (GWL_).
	/// </summary>
	public static class InteropConstants
	{
		public const int GWL_STYLE = -16;
		public const int GWL_EXSTYLE = -20;
	}
}
