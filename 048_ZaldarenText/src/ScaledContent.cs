using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
  /// <summary>
  /// Provides the ability to scale the content.
  /// </summary>
  internal class ScaledContent: ContentWrapper
  {
    private readonly float scale;
    private readonly IBlockStyle themeStyle;
    /// <summary>
    /// The theme style is handed on to every block this content scales.
    /// </summary>
    public ScaledContent(IContent inner, float scale, IBlockStyle themeStyle) : base(inner)
    {
      this.scale = scale;
      this.themeStyle = themeStyle;
    }

    public override IEnumerable<IBlock> Blocks
    {
      // Blocks are wrapped lazily each time the sequence is enumerated.
      get { return base.Blocks.Select(b => new ScaledBlock(b, scale, themeStyle)); }
    }
  }
}
