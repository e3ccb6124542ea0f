/*
 * Holds the team slides limit on name length, set to 255.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public static class Constraints
{
    public const int MaxNameLength = 255;
}
