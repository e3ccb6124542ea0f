using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphFillStyle.
	/// </summary>
	public abstract class MorphFillStyle : FillStyleBase
	{
		/// <summary>
		/// Base for the fill styles that can sit in a MorphFillStyleCollection, each holding a
		/// start and an end state.
		/// </summary>
		protected MorphFillStyle()
		{
		}
	}
}
