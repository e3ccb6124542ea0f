namespace Zaldaren.ContentLibrary.ViewModel.Characters;

/// <summary>
/// The browser pages, in their display order.
/// </summary>
public enum Page
{
	Character,
	IllustratedExpression,
	IllustratedPose,
	PhotographicPose
}
