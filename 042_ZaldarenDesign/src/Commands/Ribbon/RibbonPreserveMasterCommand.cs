/*
 * Toggles the Preserve flag of the master slide being edited, as an undoable step. If turning
 * Preserve off leaves an unused master that shares its role with another master, the user is asked
 * whether to delete it. OnUpdate keeps one PreserveChanged subscription on the current master, so
 * changes to the flag made elsewhere refresh the button.
 */
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.History;
using Zaldaren.Undo;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPreserveMasterCommand : BaseCommand
{
	/// <summary>
	/// The master whose PreserveChanged event this command is currently subscribed to, or null.
	/// </summary>
	private IMasterSlide master;

	public override string Text => Zaldaren.Design.Properties.Resources.Preserve;

	public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PreserveMasterToolTip;

	internal RibbonPreserveMasterCommand()
	{
		base.Enabled = true;
		base.Visible = true;
		base.Image = StockResources.GetSharedImage(StockImages.MasterPreserved);
		base.Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
		base.QuickAccessKey = "V";
	}

	protected override void OnExecute(params object[] values)
	{
		if (!(ProjectProvider.CurrentSlide is IMasterSlide))
		{
			return;
		}
		using (Zaldaren.Undo.IUndoGroup iUndoGroup = CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PreserveMaster, delegate
		{
			Update();
			BaseCommand.SlideView.Strip.Invalidate();
		}))
		{
			// Records the slide in the group before its flag changes.
			iUndoGroup.Add(new SimpleHistoryData(ProjectProvider.CurrentSlide));
			IMasterSlide masterSlide = ProjectProvider.CurrentSlide as IMasterSlide;
			masterSlide.Preserve = !masterSlide.Preserve;
			Update();
			BaseCommand.SlideView.Strip.Invalidate();
			// Example: a theme has two masters with the same role, and the current one is unused.
			// Unchecking Preserve shows the prompt, and Yes removes that master. With only one
			// master of that role, no prompt appears.
			if (!masterSlide.Preserve && ((IEnumerable<IMasterSlide>)masterSlide.Theme.MasterSlides).Count((IMasterSlide m) => m.Role == masterSlide.Role) > 1 && !masterSlide.Theme.IsMasterInUse(masterSlide) && MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.DeleteMasterPrompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				masterSlide.Theme.RemoveMaster(masterSlide);
				// After the removal, the theme's first master becomes the current slide.
				ProjectProvider.CurrentSlide = masterSlide.Theme.MasterSlides.First();
				BaseCommand.SlideView.Strip.SelectCurrentSlide();
			}
		}
	}

	protected override void OnUpdate()
	{
		base.Enabled = BaseCommand.View == ViewType.SlideMaster && ProjectProvider.CurrentSlide is IMasterSlide;
		base.Visible = true;
		IMasterSlide masterSlide = master;
		IMasterSlide currentMaster = ProjectProvider.CurrentSlide as IMasterSlide;
		// The subscription moves only when the current master has changed, so the handler is never
		// attached twice to the same master.
		if (masterSlide != currentMaster)
		{
			if (masterSlide != null)
			{
				masterSlide.PreserveChanged -= master_PreserveChanged;
			}
			if (currentMaster != null)
			{
				currentMaster.PreserveChanged += master_PreserveChanged;
			}
			master = currentMaster;
		}
		IMasterSlide masterSlide2 = ((ProjectProvider.CurrentSlide != null) ? ProjectProvider.CurrentSlide.MasterSlide : null);
		// Checked shows the Preserve flag of the current slide's MasterSlide, and it is set even
		// while the button is disabled.
		base.Checked = masterSlide2 != null && masterSlide2.Preserve;
	}

	private void master_PreserveChanged(object sender, EventArgs e)
	{
		Update();
	}
}
