/*
 * Returns the installed PowerPoint version as a string.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IPowerPointVersionProvider
{
    string GetInstalledVersion();
}
