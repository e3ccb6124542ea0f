/*
 * Free-form text-entry insert. Besides supplying the interaction shape, its setup hooks add a text
 * entry to the slide's interaction.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormTextEntryInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.TextSpaceEntry;

	protected InsertFreeFormTextEntryInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<FreeFormTextEntryInteraction>(slide);
	}

	protected override void SetupInteractionForNewSlide(ISlideBase slide)
	{
		// On a new slide, the text entry is created whenever the slide's interaction is a
		// free-form text entry.
		if (slide is ElbeLia.Slides.IStorylineSlideBase storylineSlideBase && storylineSlideBase.GetInteraction() is IFreeFormTextEntryInteractionShape freeFormTextEntryInteractionShape)
		{
			freeFormTextEntryInteractionShape.CreateTextEntry();
		}
	}

	protected override void SetupInteractionForExistingSlide(ISlideBase slide)
	{
		if (!(slide is ElbeLia.Slides.IStorylineSlideBase storylineSlideBase))
		{
			return;
		}
		// Any existing text-entry shape ends setup, so running the command on a slide that already
		// has one adds no second entry.
		foreach (IShape shape in slide.Shapes)
		{
			if (shape is ITextEntryShape)
			{
				return;
			}
		}
		if (storylineSlideBase.GetInteraction() is IFreeFormTextEntryInteractionShape freeFormTextEntryInteractionShape)
		{
			freeFormTextEntryInteractionShape.CreateTextEntry();
		}
	}
}
