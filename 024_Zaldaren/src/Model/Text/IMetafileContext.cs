namespace Zaldaren.Model.Text;

/// <summary>
/// The drawing state kept while the records of a metafile are played.
/// </summary>
public interface IMetafileContext
{
}
