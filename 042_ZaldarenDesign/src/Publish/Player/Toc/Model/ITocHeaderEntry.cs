namespace Zaldaren.Design.Publish.Player.Toc.Model
{
    /// <summary>A heading of the table of contents, which no slide stands behind.</summary>
    public interface ITocHeaderEntry
    {
    }
}
