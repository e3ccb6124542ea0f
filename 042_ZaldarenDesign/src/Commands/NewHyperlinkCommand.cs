/*
 * Inserts, edits or removes the click hyperlink of a single selected shape. AddNewHyperlink looks
 * up the trigger that the shape's hyperlink points to by Guid, or else creates a new OnClick
 * trigger with the jumpToFileUrl action. It then shows HyperlinkOptions and applies the result
 * inside an undo group: OK attaches or updates the trigger, and Yes detaches it. OnUpdate decides
 * visibility and enablement from the ribbon selection.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
	public class NewHyperlinkCommand : BaseCommand
	{
		#region constructor
		//*********************************
		// NewHyperlinkCommand
		//*********************************
		internal NewHyperlinkCommand()
		{
			Image = Resources.StockResources.GetSharedImage(StockImages.InsertHyperlink);

			// The command starts enabled, and OnUpdate assigns Enabled again from the current
			// selection whenever it runs.
			Enabled = true;
		}
		#endregion

		#region public properties
		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewHyperlinkCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			// No title resource is used; the getter returns String.Empty.
			get { return String.Empty; }
		}
		#endregion

		#region protected methods
		//*********************************
		// AddNewHyperlink
		//*********************************
		protected void AddNewHyperlink()
		{
			var shapes = UI.Ribbon.FormatterContext.Shapes;

			// Any selection other than exactly one shape, including an empty one, returns without
			// showing the dialog.
			if (shapes.Count != 1)
			{
				return;
			}

			var shape = shapes[0];
			
			var hyperlink = shape.Hyperlink;

			var triggers = shape.Triggers;

			// A trigger with no Owner is treated as new throughout the method: the OK branch
			// attaches it, and the Yes branch ignores it.
			var trigger = triggers.FindTriggerByGuid(hyperlink.TriggerGuid) ?? TriggerBaseCreator.Create(data =>
			{
				data.OnStringEvent = "OnClick";
				data.Action = Triggers.Action.jumpToFileUrl;
			});
			
			var dr = HyperlinkOptions.Show(trigger);

			// Dialog results other than OK and Yes match no case, so the shape is left unchanged.
			switch (dr)
			{
				case DialogResult.OK:
				{
					var source = shape.Triggers;
							
					// The undo group's name depends on whether the trigger already has an Owner:
					// the edit name when it does, the insert name when it doesn't.
					using (var ug = UndoManager.BeginUndoGrouping(trigger.Owner != null ? Zaldaren.Design.Properties.Resources.EditHyperlink : Zaldaren.Design.Properties.Resources.InsertHyperlink))
					{
						ug.Add(shape);

						hyperlink.Enabled = true;

						// Only a new trigger is added to the shape's triggers and has its Guid
						// copied into the hyperlink; an existing trigger stays where it is.
						if (trigger.Owner == null)
						{
							source.Add(trigger);
							
							hyperlink.TriggerGuid = trigger.Guid;
						}

						shape.MakeDirty();
					}
				}
				break;

				case DialogResult.Yes:
				{
					var source = shape.Triggers;

					// Removing a trigger that was never attached returns before any undo group is
					// opened, so nothing is recorded.
					if (trigger.Owner == null)
					{
						return;
					}

					using (var ug = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.RemoveHyperlink))
					{
						ug.Add(shape);

						hyperlink.Enabled = false;

						source.Remove(trigger);

						hyperlink.TriggerGuid = Guid.Empty;

						shape.MakeDirty();
					}
				}
				break;
			}
		}
		#endregion

		//*********************************
		// OnExecute
		//*********************************
		protected override void OnExecute(params object[] values)
		{
			AddNewHyperlink();
		}

		//*********************************
		// OnUpdate
		//*********************************
		protected override void OnUpdate()
		{
			var shapes = UI.Ribbon.FormatterContext.Shapes;

			// For example, two selected shapes make the command visible but disabled, while one
			// shape whose hyperlink is already enabled hides it.
			Visible = HasProject && EditingSlide && ((shapes.Count > 1) || (shapes.Count == 1 && !shapes[0].Hyperlink.Enabled)) && UI.Ribbon.FormatterContext.CanHyperlink;

			Enabled = Visible && shapes.Count == 1;
		}
	}
}
