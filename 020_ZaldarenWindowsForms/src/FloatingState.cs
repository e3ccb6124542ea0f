using System.Drawing;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Floating state properties.
	/// </summary>
	public class FloatingState
	{
		/// <summary>
		/// Set to true to indicate is floating.
		/// </summary>
		public bool IsFloating;
		/// <summary>
		/// Last floating location.
		/// </summary>
		public Point Location;
		/// <summary>
		/// Last form size.
		/// </summary>
		public Size Size;
	}
}
