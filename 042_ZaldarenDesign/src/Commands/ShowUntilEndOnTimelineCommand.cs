/*
 * Toggles the show-until-end flag on the visible selected timeline layers. OnUpdate enables the
 * command only when no selected layer is always shown and every selected layer can show until end.
 * It shows a check when any selected layer already shows until end. OnExecute flips that combined
 * state for all selected layers inside one undo group that records the time manager.
 */
using System.Collections.Generic;

using static Zaldaren.Design.ProjectFile;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class ShowUntilEndOnTimelineCommand : BaseCommand
	{
		private ShowUntilEndOnTimelineCommand()
		{
			Events = ProjectEvent.None;
			Enabled = true;
            Visible = true;
		}
		
        public override string Text => Resources.ShowUntilEndOnTimelineCommandText;
        public override string ToolTipTitle => Resources.ShowUntilEndOnTimelineCommandToolTipTitle;

		protected override void OnExecute(params object[] values)
		{
			using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.ShowUntilEndOnTimelineCommandTransactionName))
			{
				undoGroup.Add(Zaldaren.Design.ProjectFile.TimelineService.TimeManager);

				// The new value is the inverse of "any selected layer shows until end". If one of
				// three layers already does, all three are switched off.
				bool showUntilEnd = !GetShowUntilEndCheckState(MainForm.SlideView.Timeline.View.TimelineTable.VisibleSelectedTimeLayers);
				MainForm.SlideView.Timeline.View.TimelineTable.UpdateShowUntilEndForSelected(showUntilEnd);
			}
		}

		private static bool GetAlwaysShowCheckState(List<TimeLayer> selected)
		{
			return (selected.Find(item => item.TimeLayerContext.AlwaysShow) is not null);
		}

		private static bool GetCanShowUntilEnd(List<TimeLayer> selected)
		{
			// True when no layer reports CanShowUntilEnd as false, so an empty selection counts as
			// able and leaves the command enabled.
			return (selected.Find(item => item.TimeLayerContext.CanShowUntilEnd == false) is null);
		}

		private static bool GetShowUntilEndCheckState(List<TimeLayer> selected)
		{
			return (selected.Find(item => item.TimeLayerContext.ShowUntilEnd) is not null);
		}

		protected override void OnUpdate()
		{
			if (MainForm is not null && MainForm.SlideView is not null && MainForm.SlideView.Timeline is not null)
			{
				List<TimeLayer> selected = MainForm.SlideView.Timeline.View.TimelineTable.VisibleSelectedTimeLayers;

				Enabled = !GetAlwaysShowCheckState(selected) && GetCanShowUntilEnd(selected);
				// The check appears only when the whole selection allows the flag and at least one
				// layer already has it.
				Checked = GetCanShowUntilEnd(selected) && GetShowUntilEndCheckState(selected);
			}
			else
			{
				Enabled = false;
                Checked = false;
			}
		}
	}
}
