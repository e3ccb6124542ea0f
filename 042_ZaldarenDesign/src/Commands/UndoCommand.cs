using System.Windows.Forms;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
	using Resources = Zaldaren.Design.Properties.Resources;

	/// <summary>
	/// Text and tooltip depend on the undo history, so the command refreshes on view, project and
	/// history changes.
	/// </summary>
	[Command("Undo")]
	public class UndoCommand : BaseCommand
	{
		const string UndoCommandName = "Undo Command";

		protected UndoCommand()
		{
			Shortcut = Shortcut.CtrlZ;
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
			Enabled = false;
			Visible = true;

			// Try set image, may be overwritten.
			Image = StockResources.GetSharedImage(StockImages.Undo);
		}

		public override string Text
		{
			get
			{
				if (Enabled)
				{
					var undoArgs = UndoRedo;
					if (undoArgs is not null)
					{
						var s = undoArgs.UndoActionName;
						//Return Undo + Action Name if exists, or generic "Undo Last"
						//Eg "Undo Hide Shape"
						return string.IsNullOrEmpty(s) ? Resources.UndoLast : string.Format(Resources.UndoX, s);
					}
				}

				// Nothing to undo, use generic text "Undo".
				return Resources.UndoCommandText;
			}
		}


		public override string ToolTipTitle => Enabled
			// Base tool-tip also includes extension "Undo Last" etc,
			? string.Format(Resources.UndoCommandToolTipTitle, Text)
			: Text;

		protected override void OnExecute(params object[] values)
		{
			// Any stage mode and pending slide edit are reset before undoing, with Undo given as
			// the cancel reason.
			if (Stage is not null)
			{
				Stage.ResetMode();
				SlideView.CancelEdit(CancelEditReason.Undo);
			}

			var undo = UndoRedo;
			if (undo is null)
			{
				return;
			}

			var slide = ProjectProvider.CurrentSlideBase;
			if (slide is not null)
			{
				// With a current slide, the undo runs inside its update scope; without one, it
				// still runs.
				using (slide.BeginUpdate())
				{
					Undo(undo);
				}
			}
			else
			{
				Undo(undo);
			}

			// Raised after undoing so this and other history-driven commands recompute their
			// enabled state and text.
			Command.NotifyHistoryChanged();
		}

		static void Undo(IUndoRedo undoRedo)
		{
			// Turn off the Project View Updates while undoing, as the Ribbon can be slow to refresh.
			using (ProjectView.BeginUpdate(UndoCommandName))
			{
				using (new WaitCursor())
				{
					undoRedo.Undo();
				}
			}
		}

		IUndoRedo? UndoRedo
		{
			get
			{
				var undoRedo = FormatterContext.UndoRedoBinding;
				// The formatter binding is used only if it can undo; otherwise the project is used
				// when a project file is open. With no project file, the binding is returned as
				// is, possibly null.
				if (undoRedo?.CanUndo != true
					&& ProjectFile.Current is not null)
				{
					// Default to Project
					undoRedo = ProjectProvider.Current;
				}

				return undoRedo;
			}
		}

		//Update command text and visible as appropriate. 
		protected override void OnUpdate()
		{
			// Stays disabled in the Slides and Answer Keys views even when there is history to
			// undo.
			Enabled = HasProject
				&& View != AppView.Slides
				&& View != AppView.AnswerKeysView
				&& UndoRedo is not null
				&& UndoRedo.CanUndo;

			Visible = true;

			Refresh();
		}
	}
}
