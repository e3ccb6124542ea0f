/*
 * An import context named "NewSlide". Before commit it moves the created slides to just after the
 * current slide. After commit it makes the first created slide current and sends a notification.
 */
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Import.Common;

public sealed class NewSlideImportContext(ImportOptions options) : ImportContext(options)
{
	protected override string BatchOperationName => "NewSlide";

	public override void Commit()
	{
		base.Commit();

		SelectFirstImportedSlide();
	}

	protected override void PreCommit()
	{
		base.PreCommit();
		// Skips reordering when no slides were created, when there is no current slide, or when
		// the target scene is an IResultScene.
		if (!CreatedSlides.Any() || ProjectProvider.CurrentSlide is null || Options.CreateSceneSettings.Scene is IResultScene)
		{
			return;
		}

		var createSlides = CreatedSlides.Cast<ISlide>().ToList();

		// Each created slide goes one place further after the current slide, keeping creation
		// order. For example, with the current slide at index 4, three slides go to 5, 6 and 7.
		var i = 1;
		foreach (var createSlide in createSlides)
		{
			createSlide.Scene.Slides.MoveTo(
				createSlide,
				ProjectProvider.CurrentSlide.Index + i++
			);
		}
	}

	protected override void SetCurrentSlide()
	{
		// Let the app select after the insert
	}

	private void SelectFirstImportedSlide()
	{
		if (!CreatedSlides.Any())
		{
			return;
		}

		ProgramState.CurrentSlide = CreatedSlides.First();

		ProjectFile.NotifyCurrentSlideChanged();
	}
}
