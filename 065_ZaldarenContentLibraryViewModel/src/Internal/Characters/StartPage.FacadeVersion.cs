/*
 * Picks the opening page from whether a character id was given and whether the library's character
 * list holds it.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters;

using System.Linq;
using ThreeSixty.Facade;
using ThreeSixty.Model;

public sealed class StartPage(
	IContentLibrary library,
	string? characterToSearch,
	ContentLibrary.ViewModel.Characters.Page desiredStartPage) : IStartPage
{
	/// <summary>
	/// Recomputed on every read; nothing is cached.
	/// </summary>
	public ContentLibrary.ViewModel.Characters.Page Page => GetPage();

	private ContentLibrary.ViewModel.Characters.Page GetPage()
	{
		// With no id the page is Character. An id found in the library's characters, compared by
		// id, gives IllustratedExpression, and any other id gives PhotographicPose.
		return characterToSearch == null
			? ContentLibrary.ViewModel.Characters.Page.Character
			: library.Meta.ContentLibraryData.Characters.Contains(characterToSearch, new CharacterMetaByIdEqualityComparer())
				? ContentLibrary.ViewModel.Characters.Page.IllustratedExpression
				: ContentLibrary.ViewModel.Characters.Page.PhotographicPose;
	}

	/// <summary>
	/// Passes a null library along with a null id; GetPage returns Character before it would read
	/// the library.
	/// </summary>
	public StartPage() : this(null, null, ContentLibrary.ViewModel.Characters.Page.Character)
	{
	}
}
