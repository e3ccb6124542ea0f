/*
 * Read-only counts and memory-impact totals for unused large blocks, reusable allocations and
 * small blocks.
 */
namespace Zaldaren.MemoryManagement.Platform
{
	public interface IMemoryManagerStatistics
	{
		int UnusedLargeBlocksCount { get; }
		ulong UnusedLargeBlocksMemoryImpact { get; }
		int UnusedReusableAllocationsCount { get; }
		ulong UnusedReusableAllocationsMemoryImpact { get; }
		int UnusedSmallBlocksCount { get; }
		ulong UnusedSmallBlocksMemoryImpact { get; }
	}
}
