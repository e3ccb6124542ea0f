namespace Zaldaren.ContentLibrary.ViewModel.Characters;

/// <summary>
/// The browser pages, in their display order. The view names them in the plural, and the page a
/// browser opens on as Avatar (the characters) or Expression (an illustrated character's
/// expressions): those names stand for the same pages.
/// </summary>
public enum Page
{
	Character,
	IllustratedExpression,
	IllustratedPose,
	PhotographicPose,

	Characters = Character,
	IllustratedExpressions = IllustratedExpression,
	IllustratedPoses = IllustratedPose,
	PhotographicPoses = PhotographicPose,
	Avatar = Character,
	Expression = IllustratedExpression
}
