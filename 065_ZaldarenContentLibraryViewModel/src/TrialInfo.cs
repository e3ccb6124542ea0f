/*
 * Pairs a fixed flag saying whether the user is in trial with a caller-supplied rule that decides,
 * item by item, whether that item is available in trial.
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel
{
    public sealed class TrialInfo<T> : ITrialInfo<T>
    {
        private readonly Func<T, bool> isAvailableInTrial;
        private readonly bool isUserInTrial;

        public bool IsUserInTrial
        {
            get { return isUserInTrial; }
        }

        public TrialInfo(Func<T, bool> isAvailableInTrial, bool isUserInTrial)
        {
            this.isAvailableInTrial = isAvailableInTrial;
            this.isUserInTrial = isUserInTrial;
        }

        public bool IsAvailableInTrial(T item)
        {
            return isAvailableInTrial(item);
        }
    }
}
