/*
 * Defines a block editor contract with two calls, Commit and Reset.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IBlockEditorViewModel
    {
        void Commit();
        void Reset();
    }
}
