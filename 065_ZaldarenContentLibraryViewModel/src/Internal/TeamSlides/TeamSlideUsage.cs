/*
 * Records the use of a team slide by its Id for the usage analytics event, along with a list type
 * for storing these records.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    public sealed class TeamSlideUsage : Usage, ITeamSlideUsage
    {
        public override string AnalyticsEvent => "team-slides-usage";
        public override IDictionary<string, object> AnalyticsProperties => new Dictionary<string, object>();

        public string Id { get; set; }

        private TeamSlideUsage()
        {
        }

        public TeamSlideUsage(ITeamSlide teamSlide)
        {
            Id = teamSlide.Id;
        }

        public void Update(ITeamSlide teamSlide)
        {
            Id = teamSlide.Id;
        }

        /// <summary>
        /// Equality is defined against ITeamSlide, not against other usage records, and compares
        /// Ids ordinally. Equals(object) therefore returns false for another TeamSlideUsage.
        /// </summary>
        public bool Equals(ITeamSlide other)
        {
            return other != null && other.Id.Equals(Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ITeamSlide);
        }

        /// <summary>
        /// Uses the same ordinal comparison as Equals, so the hash agrees with the equality check.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode(StringComparison.Ordinal);
        }
    }

    public class TeamSlideUsages : List<TeamSlideUsage>
    {
    }
}
