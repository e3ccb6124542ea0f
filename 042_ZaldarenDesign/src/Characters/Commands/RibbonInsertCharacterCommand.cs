/*
 * Ribbon command that inserts a character chosen in the content library onto the current slide.
 * BrowseAsync checks the character connection status under a wait cursor and hands it to the
 * add-character dialog. OnExecuteAsync treats a null result as nothing chosen. Otherwise it
 * creates the shape, either on the slide or in a placeholder passed as the first argument, inside
 * one undo group and records the character usage. It then places the shape in the slide's group
 * relative to the previously highest selected shape and refreshes the editing context.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

public class RibbonInsertCharacterCommand : AsyncBaseCommand
{
	public override string Text => Design.Properties.Resources.CharactersNewLine;

	public override string ToolTipTitle => global::Zaldaren.Resources.Properties.Resources.InsertCharactersToolTip;

	protected internal RibbonInsertCharacterCommand()
	{
		base.Image = global::Zaldaren.Resources.Properties.Resources.InsertCharacter;
		base.QuickAccessKey = "CH";
		Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
	}

	protected override void OnUpdate()
	{
		// Enabled only while a slide is being edited; always visible.
		base.Enabled = BaseCommand.EditingSlide;
		base.Visible = true;
	}

	public static async Task<ICharacterConfiguration> BrowseAsync()
	{
		ConnectionStatus characterConnectionStatus;
		using (new WaitCursor())
		{
			// The wait cursor covers only the status check, and resuming on the captured context
			// lets the dialog open from the original thread.
			characterConnectionStatus = await global::Zaldaren.ThreeSixty.Facade.Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(continueOnCapturedContext: true);
		}
		return global::Zaldaren.ContentLibrary.View.Factory.View.AddCharacter(MainFormBase.Current, CropType.WideScreen, characterConnectionStatus);
	}

	protected override async Task OnExecuteAsync(params object[] values)
	{
		if (Stage != null)
		{
			Stage.ResetMode();
		}
		IPlaceholder placeholder = null;
		// A first value that is not an IPlaceholder, or no values at all, means the character goes
		// onto the slide itself.
		if (!CommandBase.IsNullOrEmpty(values))
		{
			placeholder = values[0] as IPlaceholder;
		}
		// Checked before browsing, so no dialog appears when there is no current slide.
		if (ProjectProvider.CurrentSlide == null)
		{
			return;
		}
		ICharacterConfiguration characterConfiguration = await BrowseAsync().ConfigureAwait(continueOnCapturedContext: true);
		if (characterConfiguration == null)
		{
			return;
		}
		IShape shape;
		// Captured before the new shape exists, so grouping uses the selection as it was when the
		// command started.
		IShape highestSelectedShape = ProjectProvider.CurrentSlideBase.HighestSelectedShape;
		using (IUndoGroup undoGroup = CommandBase.UndoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.InsertCharacter))
		{
			// The slide's shape collection is added to the undo group before the shape is created.
			undoGroup.Add(((IShapeContainer)ProjectProvider.CurrentSlide).ActiveShapeManager.Shapes);
			shape = (placeholder == null) ? CharacterShapeFactory.Create(ProjectProvider.CurrentSlideBase, characterConfiguration) : CharacterShapeFactory.Create(placeholder, characterConfiguration);
			global::Zaldaren.ContentLibrary.View.Factory.CharacterUsages.Use(characterConfiguration);
		}
		// Runs after the undo group has been disposed.
		ProjectProvider.CurrentSlideBase.AddShapesToGroup(new List<IShape>(1) { shape }, highestSelectedShape);
		// The editing context is refreshed only when the slide view is visible and its parent form
		// is a MainFormBase.
		if (BaseCommand.SlideView != null && BaseCommand.SlideView.Visible)
		{
			(BaseCommand.SlideView.ParentForm as MainFormBase)?.UpdateEditingContext(true);
		}
	}
}
