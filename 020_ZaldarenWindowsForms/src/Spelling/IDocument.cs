/*
 * Document that exposes its blocks as a BlockCollection.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public interface IDocument
    {
        BlockCollection Blocks { get; }
    }
}
