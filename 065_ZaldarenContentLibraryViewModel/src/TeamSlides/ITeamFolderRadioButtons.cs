using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

/// <summary>
/// The team folders the browser lists (those that a search leaves), each as a radio button;
/// Updated tells when the folders change.
/// </summary>
public interface ITeamFolderRadioButtons : IEnumerable<ITeamFolderRadioButton>, IUpdateable, IDisposable
{
}
