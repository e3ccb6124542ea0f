using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Forms.FormView;

namespace ElbeLia.Commands.FormViewCommands
{
	/// <summary>
	/// The hyperlink command of the feedback dialog's text box (FeedbackForm asks for it by
	/// name): links and triggers are those of the open feedback dialog.
	/// </summary>
	internal sealed class FormViewHyperlinkFeedbackFormCommand : FormViewHyperlinkCommand
	{
		protected override void OnUpdate()
		{
			Enabled = FeedbackForm.Current != null && FormatterContext.TextEditor != null;
		}

		protected override IHyperlinkList GetHyperlinks()
		{
			return FeedbackForm.Current?.Hyperlinks;
		}

		protected override List<ITriggerBase> GetTriggers()
		{
			return FeedbackForm.Current?.Triggers;
		}
	}
}
