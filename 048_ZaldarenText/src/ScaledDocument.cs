
// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
  /// <summary>
  /// Represents a scaled version of the document.
  /// </summary>
  internal class ScaledDocument : DocumentWrapper
  {
    private readonly float scale;

    public ScaledDocument(IDocument document, float scale) : base(document)
    {
      this.scale = scale;
    }

    public override IContent Content
    {
      // A new scaled content is built on every read, with the inner document's theme style.
      get { return new ScaledContent(base.Content, scale, Inner.ThemeStyle); }
    }
  }
}
