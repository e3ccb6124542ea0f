/*
 * Combines a signed high half and an unsigned low half into one long.
 */
namespace Zaldaren.Runtime.InteropServices;

public struct LargeInteger {
	public readonly int Low;
	public readonly int High;

	public long ToInt64() {
		return High * 4294967296L + (uint) Low;
	}
}
