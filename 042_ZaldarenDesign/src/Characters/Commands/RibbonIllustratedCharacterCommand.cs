/*
 * Base for ribbon commands that act on the selected illustrated character. It re-evaluates its
 * state on project, slide and selection changes. It is visible only when a slide exists and the
 * selected character shape is illustrated. It is enabled only when, in addition, the shape's
 * editing state has an on-state.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters.Commands;

internal abstract class RibbonIllustratedCharacterCommand : AsyncBaseCommand
{
	protected RibbonIllustratedCharacterCommand()
	{
		Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
	}

	protected override void OnUpdate()
	{
		base.Visible = HasProject && ProjectProvider.CurrentSlideBase != null && FormatterContext.CharacterShape != null && FormatterContext.CharacterShape.Configuration.CharacterType == CharacterType.Illustrated;
		// A visible button can still be disabled when the shape's editing context has no on-state.
		base.Enabled = base.Visible && FormatterContext.CharacterShape?.EditingContextState.ShapeOnState != null;
	}

	protected static IIllustratedCharacterConfiguration GetIllustratedCharacterConfiguration()
	{
		// Assumes a selected illustrated shape, or the casts fail. It copies the id, expression
		// and pose, but passes the perspective through GetRenderedPerspective with the shape's
		// flip flag.
		return global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.CharacterConfigurationFactory.CreateIllustrated(FormatterContext.CharacterShape.Configuration.CharacterId, ((IIllustratedCharacterConfiguration)FormatterContext.CharacterShape.Configuration).Expression, ((IIllustratedCharacterConfiguration)FormatterContext.CharacterShape.Configuration).Pose, ((IIllustratedCharacterConfiguration)FormatterContext.CharacterShape.Configuration).Perspective.GetRenderedPerspective(FormatterContext.CharacterShape.IsFlipped));
	}
}
