namespace ElbeLia.TeamSlides;

/// <summary>
/// What the author chose in the add team slides dialog: a new team template
/// (<see cref="CreateNewTeamSlidesResult"/>) or one that it replaces
/// (<see cref="ReplaceExistingTeamSlidesResult"/>).
/// </summary>
internal interface IAddTeamSlidesResult
{
}
