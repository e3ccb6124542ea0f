/*
 * Importer limited to a given set of team slides from one template project. ShouldImport accepts a
 * Guid only when it equals the parsed SourceId of one of those slides. TrackUsage records one use
 * per given slide, whatever the import result holds.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using ElbeLia.Import.Common;
using ElbeLia.Import.StoryLine;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using System.Linq;

namespace ElbeLia.TeamSlides
{
    internal sealed class TeamSlidesImporter : Importer
    {
        private readonly IEnumerable<ITeamSlide> importSlides;
        private readonly IUsages<ITeamSlide> teamSlideUsages;

        public TeamSlidesImporter(IImportOperations importOperations, IEnumerable<ITeamSlide> importSlides, IUsages<ITeamSlide> teamSlideUsages) : base(importOperations)
        {
            this.importSlides = importSlides;
            this.teamSlideUsages = teamSlideUsages;
        }

        protected internal override void TrackUsage(SLImportResult importResult, IImportViewData viewData)
        {
            foreach (var teamSlide in importSlides)
            {
                teamSlideUsages.Use(teamSlide);    
            }
        }

        protected internal override bool ShouldImport(Guid guid)
        {
            // Guid.Parse throws FormatException for a malformed SourceId; parsing repeats on every
            // call and stops at the first match.
            return importSlides.Any(teamSlide => Guid.Parse(teamSlide.SourceId) == guid);
        }
    }
}
