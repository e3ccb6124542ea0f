/*
 * Defines the ShowFrame tag, which carries only its tag code and no fields.
 */
using Zaldaren;
using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Display
{
	/// <summary>
	/// ShowFrame Tag.
	/// </summary>
	public sealed class ShowFrame : TagBase
	{
		public ShowFrame()
            : base( (ushort)SwfTagCode.ShowFrame )
		{
		}
	}
}
