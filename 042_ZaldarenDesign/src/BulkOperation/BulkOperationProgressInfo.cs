/*
 * Tracks a bulk operation's total, completed and successful item counts. Writes use Interlocked,
 * and reads use CompareExchange(ref x, 0, 0), which returns the current value without changing it.
 * PercentComplete and ItemsComplete are each computed from one CaptureProgress snapshot.
 */
using System.Threading;

namespace Zaldaren.Design.BulkOperation
{
    public class BulkOperationProgressInfo
    {
        #region Constants and Fields

        private const int MaximumProgressPercentage = 100;

        #endregion Constants and Fields

        #region Properties

        public double PercentComplete
        {
            get
            {
                var (percent, _, _) = CaptureProgress();
                // Turns the whole-number percent into a fraction, so 37 becomes 0.37.
                return percent / 100d;
            }
        }

        public string ItemsComplete
        {
            get
            {
                var (_, completed, total) = CaptureProgress();
                return $"{completed}/{total}";
            }
        }

        public int SuccessfulItems => Interlocked.CompareExchange(ref successfulItems, 0, 0);

        #endregion Properties

        #region Helpers Methods

        private int totalItems = 0;
        private int completedItems = 0;
        private int successfulItems = 0;

        public void AddToTotalItems(int value)
        {
            _ = Interlocked.Add(ref totalItems, value);
        }

        public void AddToCompletedItems(int value)
        {
            _ = Interlocked.Add(ref completedItems, value);
        }

        public void IncrementCompletedItems()
        {
            _ = Interlocked.Increment(ref completedItems);
        }

        internal (int percent, int completedItems, int totalItems) CaptureProgress()
        {
            // Total and completed are read separately, so a snapshot taken during updates may pair
            // values from slightly different moments.
            var total = Interlocked.CompareExchange(ref totalItems, 0, 0);
            var completed = Interlocked.CompareExchange(ref completedItems, 0, 0);

            // The multiplication is done in long to avoid int overflow, and the result truncates.
            // For example, 2 of 3 gives 200 / 3 = 66, and a total of 0 gives 0.
            var percent = total > 0 ? (int)((long)completed * MaximumProgressPercentage / total) : 0;
            return (percent, completed, total);
        }

        public void IncrementSuccessfulItems()
        {
            _ = Interlocked.Increment(ref successfulItems);
        }

        #endregion
    }
}
