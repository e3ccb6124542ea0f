/*
 * Target context for online publishing that combines a backup check box with new, existing and
 * local review choices, selection validity, a stack flag and a callout that can be dismissed.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IOnlineTargetContext : ITargetContext, IDisposable
    {
        event EventHandler OnDismissCallout;

        ICheckBox BackupToReview { get; }
        INewReviewItem NewReviewItem { get; }
        IExistingReviewItems ExistingReviewItems { get; }
        ILocalReviewItem LocalReviewItem { get; }

        bool IsSelectedItemValid { get; }
        bool StackExistsInReview { get; set; }
        void DismissBetaCallout();
    }
}
