/*
 * Compares two sessions by a fixed subset of their fields.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

public static class SessionExtensions
{
    /// <summary>
    /// Two nulls are equal, and one null against a session is unequal.
    /// </summary>
    public static bool IsEqual(this ISession first, ISession second)
    {
        if (first == null && second == null)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }

        // Email and machine id ignore case under invariant culture. UserId, IdToken and the media,
        // Reach, Rise and text-to-speech flags are not compared, so sessions differing only there
        // count as equal.
        return
            first.SignInResult == second.SignInResult &&
            string.Equals(first.EmailAddress, second.EmailAddress, StringComparison.InvariantCultureIgnoreCase) &&
            string.Equals(first.MachineId, second.MachineId, StringComparison.InvariantCultureIgnoreCase) &&
            first.SubscriptionState == second.SubscriptionState &&
            first.SubscriptionType == second.SubscriptionType &&
            first.TrialExpiration == second.TrialExpiration &&
            first.IsTeamAdmin == second.IsTeamAdmin &&
            first.IsPublishToReviewEnabled == second.IsPublishToReviewEnabled &&
            first.IsTeamSlidesEnabled == second.IsTeamSlidesEnabled;
    }
}
