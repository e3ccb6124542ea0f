/*
 * Builds one TeamSlidesImporter per team template, grouping the requested slides by the template
 * the manifest returns for each slide Id. Each group's template file path is resolved through
 * ITeamSlides and must exist on disk; otherwise an IOException ends creation, and no importers are
 * returned. All importers share the caller's import transaction.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty;
using Zaldaren.ThreeSixty.Model;
using System;
using Zaldaren.ContentLibrary.View;

namespace ElbeLia.TeamSlides
{
    internal sealed class TeamSlidesImporterFactory : ITeamSlidesImporterFactory
    {
        private readonly ITeamSlides teamSlides;
        private readonly IUsages<ITeamSlide> teamSlideUsages;
        
        public TeamSlidesImporterFactory(ITeamSlides teamSlides, IUsages<ITeamSlide> teamSlideUsages)
        {
            this.teamSlides = teamSlides;
            this.teamSlideUsages = teamSlideUsages;
        }
        
        public async Task<IEnumerable<IImporter>> CreateAsync(IImportTransaction importTransaction, ITeamSlidesManifest teamSlidesManifest, IEnumerable<ITeamSlide> slides)
        {
            var importers = new List<IImporter>();

            // For example, slides a and b from template T1 and slide c from T2 give two groups and
            // two importers; GroupBy compares the returned templates with default equality.
            foreach (var teamTemplateGrouping in slides.GroupBy(slide => teamSlidesManifest.GetTemplate(slide.Id)))
            {
                var projectFilePath = await teamSlides.GetTemplateFilePathAsync(teamTemplateGrouping.Key.Id).ConfigureAwait(true);
                if (!File.Exists(projectFilePath))
                    throw new IOException(projectFilePath + " does not exist");

                // The grouping itself is passed as the slide list, so each importer accepts only
                // its own template's slides.
                importers.Add(new TeamSlidesImporter(new ImportOperations(importTransaction, projectFilePath, false),
                    teamTemplateGrouping, 
                    teamSlideUsages));
            }

            return importers;
        }
    }
}
