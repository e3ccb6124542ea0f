/*
 * Opens a given team template asynchronously.
 */
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.TeamSlides;


internal interface ITeamTemplateOpener
{
    Task OpenAsync(ITeamTemplate teamTemplate);
}
