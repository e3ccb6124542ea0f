using System;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The usage record of a team slide.
/// </summary>
public interface ITeamSlideUsage : IUsage, IEquatable<ITeamSlide>
{
}
