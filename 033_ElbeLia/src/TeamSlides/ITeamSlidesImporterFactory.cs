/*
 * Asynchronously creates the importers for the given team slides, using the manifest, all within
 * one import transaction.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.TeamSlides;

internal interface ITeamSlidesImporterFactory
{
    Task<IEnumerable<IImporter>> CreateAsync(
        IImportTransaction importTransaction,
        ITeamSlidesManifest teamSlidesManifest,
        IEnumerable<ITeamSlide> slides);
}
