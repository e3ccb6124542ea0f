/*
 * Holds counts and memory-impact totals for unused large blocks, reusable allocations and small
 * blocks, and exposes each readonly field through a get-only property for the statistics
 * interface.
 */
namespace Zaldaren.MemoryManagement.Platform
{
    internal sealed class MemoryManagerStatistics : IMemoryManagerStatistics
    {
        /// <summary>
        /// Each count field is paired with the memory-impact field after it, the count as int and
        /// the impact as ulong.
        /// </summary>
        public readonly int unusedLargeBlocksCount;
        public readonly ulong unusedLargeBlocksMemoryImpact;
        public readonly int unusedReusableAllocationsCount;
        public readonly ulong unusedReusableAllocationMemoryImpact;
        public readonly int unusedSmallBlocksCount;
        public readonly ulong unusedSmallBlocksMemoryImpact;

        public int UnusedLargeBlocksCount
        {
            get => unusedLargeBlocksCount;
        }

        public ulong UnusedLargeBlocksMemoryImpact
        {
            get => unusedLargeBlocksMemoryImpact;
        }

        public int UnusedReusableAllocationsCount
        {
            get => unusedReusableAllocationsCount;
        }

        public ulong UnusedReusableAllocationsMemoryImpact
        {
            // Reads the field spelled unusedReusableAllocationMemoryImpact, whose name differs
            // slightly from the property's.
            get => unusedReusableAllocationMemoryImpact;
        }

        public int UnusedSmallBlocksCount
        {
            get => unusedSmallBlocksCount;
        }

        public ulong UnusedSmallBlocksMemoryImpact
        {
            get => unusedSmallBlocksMemoryImpact;
        }
    }
}
