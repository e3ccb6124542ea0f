/*
 * Sentinel values near the bottom of int's range mark special trigger time states.
 */
namespace ElbeLia.Triggers.Internal.ViewModel {
	internal static class TriggerTimeConstants {
		public const int UseTime = int.MinValue;

		public const int UnassignedCuePoint = int.MinValue + 1;

		/// <summary>
		/// Equals int.MinValue + 2 as a double.
		/// </summary>
		public const double UnassignedTime = -2.147483646e+09;
	}
}
