using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.BlockWarnings
{
    internal interface IBlockWarningDetector
    {
        /// <summary>
        /// Returns the block warning for the given block, or null if there are no warnings
        /// </summary>
        BlockWarning GetBlockWarning(BlockType blockType, ITrigger trigger);
    }
}
