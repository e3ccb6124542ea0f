/*
 * Looks up templates, slides and folders in a team slides manifest by exact ordinal Id match, and
 * works out when an item was last used.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public static class TeamSlidesManifestExtensions
    {
        public static ITeamTemplate GetTemplate(this ITeamSlidesManifest teamSlidesManifest, string teamSlideItemId)
        {
            // A template matches on its own Id first, and a null Id never matches; failing that,
            // the template holding a slide with that Id is returned. SingleOrDefault throws if
            // more than one candidate matches.
            return teamSlidesManifest.Templates.SingleOrDefault(template => template.Id?.Equals(teamSlideItemId, StringComparison.Ordinal) ?? false) ??
                teamSlidesManifest.Templates.SingleOrDefault(template => template.Slides.Any(slide => slide.Id.Equals(teamSlideItemId, StringComparison.Ordinal)));
        }
    
        public static ITeamSlide GetSlide(this ITeamSlidesManifest teamSlidesManifest, string teamSlideItemId)
        {
            return teamSlidesManifest.Templates.SelectMany(template => template.Slides).SingleOrDefault(slide => slide.Id.Equals(teamSlideItemId, StringComparison.Ordinal));
        }

        public static ITeamFolder GetFolder(this ITeamSlidesManifest teamSlidesManifest, string folderId)
        {
            return teamSlidesManifest.Folders.SingleOrDefault(folder => folder.Id.Equals(folderId, StringComparison.Ordinal));
        }

        public static DateTimeOffset GetLastUsed(this ITeamSlidesManifest teamSlidesManifest, IUsages<ITeamSlide> teamSlidesUsages, string teamSlidesItemId)
        {
            var teamSlide = GetSlide(teamSlidesManifest, teamSlidesItemId);
            if (teamSlide != null)
            {
                return teamSlidesUsages.GetLastUsed(teamSlide);
            }

            // Reached only when no slide has this Id, so only a template Id match can succeed
            // here.
            var template = GetTemplate(teamSlidesManifest, teamSlidesItemId);
            if (template == null)
            {
                return DateTimeOffset.MinValue;
            }

            // A template's last use is its latest slide use; a template without slides makes Max
            // throw, since the sequence is empty.
            return template.Slides.Select(teamSlidesUsages.GetLastUsed).Max();
        }
    }
}
