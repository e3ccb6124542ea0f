/*
 * Groups the string values used in the translation JSON document into two sets, parent object
 * kinds and property types; as const fields, their values are copied into calling code at compile
 * time.
 */
namespace Zaldaren.Globalization.HumanTranslationReview;

/// <summary>
/// Constants used throughout the translation JSON document.
/// </summary>
public class TranslationJsonConstants
{

	#region Parent Object Type Constants

	public const string CourseParent = "course";

	public const string MenuParent = "menu";

	public const string ProjectParent = "project";

	public const string TopBarParent = "topBar";

	public const string ResourcesParent = "resources";

	public const string GlossaryParent = "glossary";

	public const string VariablesParent = "variables";

	/// <summary>
	/// The JSON value is "links", which differs from the constant's name.
	/// </summary>
	public const string FrameLinksParent = "links";

	/// <summary>
	/// Likewise, the value here is "media".
	/// </summary>
	public const string AssetsParent = "media";

	#endregion

	#region Property Types

	/// <summary>
	/// Unlike every other value in either group, this one starts with a capital letter.
	/// </summary>
	public const string Unknown = "Unknown";

	public const string SceneType = "scene";

	public const string SlideType = "slide";

	public const string QuestionBankType = "questionBank";

	public const string QuestionType = "question";

	public const string SlideLayerType = "layer";

	public const string AltTextType = "altText";

	public const string NoteType = "note";

	public const string CaptionCuePointType = "caption";

	public const string LogoAltText = "logoAltText";

	public const string TableCellType = "tableCell";

	public const string TtsScriptType = "script";

	#endregion

}
