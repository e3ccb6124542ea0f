/*
 * Tag code 33 variant of DefineText, using the inherited layout unchanged.
 */
using System.Drawing.Drawing2D;

using Zaldaren.SwfSource.Tags.Display;

namespace Zaldaren.SwfSource.Tags.Fonts {
	#region DefineText2
	public sealed class DefineText2 : DefineText {
		public DefineText2() : base(33) {
		}
	}
	#endregion
}
