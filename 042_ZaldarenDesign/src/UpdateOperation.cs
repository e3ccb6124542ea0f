/*
 * Counts nested BeginUpdate/EndUpdate calls and runs the update action once, when the outermost
 * EndUpdate brings the count back to zero. For example, Begin, Begin, End leaves the count at 1
 * and does nothing; the next End reaches 0 and runs the action.
 */
using System;

namespace Zaldaren.Design
{
    internal sealed class UpdateOperation
    {
        private int updateCount;

        private readonly Action updateAction;
        private readonly object updateLock;

        public bool Updating
        {
            get
            {
                lock (updateLock)
                {
                    return updateCount > 0;
                }
            }
        }

        public UpdateOperation(Action updateAction)
        {
            this.updateAction = updateAction;
            updateLock = new object();
        }

        public void BeginUpdate()
        {
            lock (updateLock)
            {
                updateCount++;
            }
        }

        /// <summary>
        /// The action runs while the lock is held, so another thread's Begin or End waits until it
        /// finishes. An End without a matching Begin makes the count negative and throws.
        /// </summary>
        public void EndUpdate()
        {
            lock (updateLock)
            {
                updateCount--;
                if (updateCount < 0)
                {
                    throw new InvalidOperationException("Unpaired BeginUpdate - EndUpdate");
                }

                if (updateCount == 0)
                {
                    updateAction();
                }
            }
        }
    }
}
