/*
 * Hyperlink ribbon command for text boxes in FormView question controls. It keeps the hyperlinks
 * and triggers in the question control's own lists instead of the base command's. OnExecute either
 * edits the link under the selection or creates a new one. While the dialog is open it keeps
 * ModalDialogWhileEditingText set and then restores focus to the editor. Every lookup goes through
 * GetTextHyperlinkAndTrigger, which adds a missing link entry or trigger to those lists, so even
 * OpenHyperlink and RemoveHyperlink can add entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

using IHyperlink = Zaldaren.Model.Text.IHyperlink;

namespace ElbeLia.Commands.FormViewCommands
{
	public class FormViewHyperlinkCommand : RibbonHyperlinkCommand
	{
		public override string Text
		{
			get { return string.Empty; }
		}

		public FormViewHyperlinkCommand()
		{
			// The enabled state is recomputed whenever the formatter context changes, for example
			// when another text editor becomes active.
			FormatterContext.Change += FormatterContext_Change;
		}

		void FormatterContext_Change(object sender, EventArgs e)
		{
			Update();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// This removes the handler added in the constructor so the event no longer reaches a
			// disposed command.
			FormatterContext.Change -= FormatterContext_Change;
		}

		/// <summary>
		/// The command is enabled only when a question control exists, a text editor is active and
		/// that control says the editor's text box supports hyperlinks.
		/// </summary>
		protected override void OnUpdate()
		{
			var enabled = false;
			var questionControl = GetQuestionControl();
			if (questionControl != null)
				enabled = FormatterContext.TextEditor != null &&
						  questionControl.TextBoxSupportsHyperlinks(FormatterContext.TextEditor.Control);
			Enabled = enabled;
		}

		private QuestionControlBase GetQuestionControl()
		{
			return Forms.FormView.FormView.Instance != null
					   ? Forms.FormView.FormView.Instance.QuestionControl
					   : null;
		}

		/// <summary>
		/// The modal flag is cleared before the question control is told that editing finished.
		/// </summary>
		protected virtual void EditHyperlinkComplete(ITextControl textControl)
		{
			var questionControl = GetQuestionControl();
			if (questionControl != null)
			{
				NotifyQuestionControlEnd();
				questionControl.NotifyEditHyperlinkComplete(textControl);
			}
		}

		/// <summary>
		/// Returns null when there is no question control, and OnExecute then does nothing.
		/// </summary>
		protected virtual IHyperlinkList GetHyperlinks()
		{
			var questionControl = GetQuestionControl();
			return questionControl != null ? questionControl.Hyperlinks : null;
		}

		protected virtual List<ITriggerBase> GetTriggers()
		{
			var questionControl = GetQuestionControl();
			return questionControl != null ? questionControl.Triggers : null;
		}

		private void NotifyQuestionControlBegin()
		{
			var questionControl = GetQuestionControl();
			if (questionControl != null)
			{
				questionControl.ModalDialogWhileEditingText = true;
			}
		}

		private void NotifyQuestionControlEnd()
		{
			var questionControl = GetQuestionControl();
			if (questionControl != null)
			{
				questionControl.ModalDialogWhileEditingText = false;
			}
		}

		protected override void OnExecute(params object[] values)
		{
			// The flag is set before any lookup, and the outer finally clears it on every path,
			// including the early return and exceptions.
			NotifyQuestionControlBegin();
			try
			{
				var hyperlinks = GetHyperlinks();
				var triggers = GetTriggers();
				var textEditor = FormatterContext.TextEditor;
				if (textEditor != null && hyperlinks != null && triggers != null)
				{

					try
					{
						var currentLink = textEditor.Control.Document.Selection.Hyperlink;
						// A non-empty id means the selection is already on a link, so that link is
						// edited instead of a new one being made.
						if (currentLink.Id != Guid.Empty)
						{
							ITextHyperlink link;
							IHyperLinkTrigger trigger;
							// Called for its side effect: a link entry or trigger missing from the
							// lists is created here before editing.
							GetTextHyperlinkAndTrigger(hyperlinks, triggers, currentLink.Id, out link, out trigger);
							if (trigger != null)
							{
								EditHyperlink(textEditor, null);
							}
							return;
						}
						// New-link creation is wrapped in the question control's context-menu
						// hooks, and the finally runs the After hook even when NewHyperlink
						// throws.
						Forms.FormView.FormView.Instance.QuestionControl.BeforeShowContextMenu(textEditor);
						try
						{
							NewHyperlink(textEditor, null);
						}
						finally
						{
							Forms.FormView.FormView.Instance.QuestionControl.AfterShowContextMenu(textEditor);
						}
					}
					finally
					{
						// After the dialog, focus returns to the editor only if it is still
						// visible. The parent is repainted and may take focus briefly, and focus
						// is then set on the control again so it ends up on the editor.
						var control = textEditor.Control.Control;
						if (control.Visible)
						{
							control.Focus();

							if (control.Parent != null)
							{
								control.Parent.Invalidate(true);
								if (control.Parent.CanFocus)
									control.Parent.Focus();
							}

							if (control.CanFocus)
								control.Focus();
						}
					}
				}
			}
			finally
			{
				NotifyQuestionControlEnd();
			}
		}

		/// <summary>
		/// Resolves the link entry and its trigger by id and creates whichever is missing. A new
		/// link starts enabled. A new trigger is added to the list and its guid is written back to
		/// the link, so both lists stay paired.
		/// </summary>
		private void GetTextHyperlinkAndTrigger(IHyperlinkList hyperlinks, List<ITriggerBase> triggers, Guid id, out ITextHyperlink link, out IHyperLinkTrigger hyperlinkTrigger)
		{
			link = hyperlinks[id];
			if (link == null)
			{
				link = new TextHyperlink(id) { Enabled = true };
				hyperlinks.Add(link);
			}

			hyperlinkTrigger = null;
			// The first trigger whose guid equals the link's TriggerGuid is cast to
			// IHyperLinkTrigger.
			foreach (var trigger in triggers)
			{
				if (trigger.Guid == link.TriggerGuid)
				{
					hyperlinkTrigger = (IHyperLinkTrigger)trigger;
					break;
				}
			}

			if (hyperlinkTrigger == null)
			{
				// create a new trigger...
				hyperlinkTrigger = TriggerBaseCreator.CreateHyperLinkTrigger();
				triggers.Add(hyperlinkTrigger);

				link.TriggerGuid = hyperlinkTrigger.Guid;
			}
		}

		/// <summary>
		/// Collects everything a hyperlink action needs. It returns false, with the link, trigger
		/// and hyperlink outputs left null, when there is no text editor, hyperlink list or trigger
		/// list.
		/// </summary>
		private bool GetHyperlinkObjects(out IHyperlinkList hyperlinks, out ITextHyperlink link, out List<ITriggerBase> triggers, out IHyperLinkTrigger hyperlinkTrigger, out ITextEditor textEditor, out IHyperlink hyperLink)
		{
			hyperlinks = GetHyperlinks();
			triggers = GetTriggers();
			textEditor = FormatterContext.TextEditor;
			hyperlinkTrigger = null;
			link = null;
			hyperLink = null;
			if (textEditor == null || hyperlinks == null || triggers == null)
				return false;

			hyperLink = textEditor.Control.Document.Selection.Hyperlink;
			GetTextHyperlinkAndTrigger(hyperlinks, triggers, hyperLink.Id, out link, out hyperlinkTrigger);
			return true;
		}

		/// <summary>
		/// Removes the link under the selection as one undo step and then runs the same completion
		/// as the edit dialog.
		/// </summary>
		public void RemoveHyperlink()
		{
			IHyperlinkList hyperlinks;
			ITextHyperlink link;
			List<ITriggerBase> triggers;
			IHyperLinkTrigger hyperlinkTrigger;
			ITextEditor textEditor;
			IHyperlink hyperLink;
			if (GetHyperlinkObjects(out hyperlinks, out link, out triggers, out hyperlinkTrigger, out textEditor, out hyperLink))
			{
				RemoveHyperlinkCore(hyperlinks, link, triggers, hyperlinkTrigger, textEditor, hyperLink.Id);
				EditHyperlinkComplete(textEditor.Control);
			}
		}

		private void RemoveHyperlinkCore(IHyperlinkList hyperlinks, ITextHyperlink link, List<ITriggerBase> triggers, IHyperLinkTrigger hyperlinkTrigger, ITextEditor textEditor, Guid id)
		{
			// The link and trigger are registered with the undo group before anything is removed.
			// Removal then goes from the trigger to the document's link attributes to the list
			// entry.
			using (var undoGroup = CommandBase.UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.RemoveHyperlink))
			{
				undoGroup.Add(link);
				undoGroup.Add(hyperlinkTrigger);

				triggers.Remove(hyperlinkTrigger);
				// remove the attributes...
				textEditor.Control.Document.Hyperlinks.Remove(id);
				hyperlinks.Remove(id);
			}
		}

		/// <summary>
		/// Opens the link target only when the trigger has a non-empty Open value; otherwise it
		/// does nothing.
		/// </summary>
		public void OpenHyperlink()
		{
			ITextHyperlink link;
			IHyperLinkTrigger hyperlinkTrigger;
			IHyperlinkList hyperlinks;
			List<ITriggerBase> triggers;
			ITextEditor textEditor;
			IHyperlink hyperLink;
			if (GetHyperlinkObjects(out hyperlinks, out link, out triggers, out hyperlinkTrigger, out textEditor, out hyperLink)
					&& link != null)
			{
				if (!string.IsNullOrEmpty(hyperlinkTrigger.Data.Open))
				{
					link.Open(hyperlinkTrigger.Data.Open);
				}
			}
		}

		public void CopyHyperlink()
		{
			ITextHyperlink link;
			IHyperLinkTrigger hyperlinkTrigger;
			IHyperlinkList hyperlinks;
			List<ITriggerBase> triggers;
			ITextEditor textEditor;
			IHyperlink hyperLink;
			GetHyperlinkObjects(out hyperlinks, out link, out triggers, out hyperlinkTrigger, out textEditor, out hyperLink);
		}
	}
}
