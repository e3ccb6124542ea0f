/*
 * Ribbon button for question banks that works through a popup. The popup is created the first time
 * Popup is read, kept in a field and disposed along with the command.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
	public class RibbonQuestionBanksPopupCommand : BaseCommand, IRibbonPopupCommand
	{
		/// <summary>
		/// Null until Popup is first read, and null again after disposal.
		/// </summary>
		private RibbonPopup popup;

		#region Constructors

		internal RibbonQuestionBanksPopupCommand()
		{
			Image = SR.GetSharedImage(SharedImages.QuestionBanksTabIcon16Png);
			Shortcut = System.Windows.Forms.Shortcut.None;
			QuickAccessKey = "Q";
		}

		#endregion

		#region Properties

		public override string Text => ElbeLia.Properties.Resources.QuestionNewLineBanks;

		public override string ToolTipTitle => ElbeLia.Properties.Resources.QuestionBanksToolTip;

		#endregion

		#region Methods

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			// Always enabled and visible, whatever project or view is current.
			Enabled = true;
			Visible = true;
		}

		#endregion

		#region IRibbonPopupCommand Members

		public IRibbonPopup Popup => popup ??= new QuestionBanksPopup();

		#endregion

		#region " IDisposable Members "

		/// <summary>
		///     Dispose method.
		/// </summary>
		/// <param name="disposing">Indicates whether to disposing the resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Clearing the field means a later read of Popup builds a fresh popup.
			if (disposing && popup != null)
			{
				popup.Dispose();
				popup = null;
			}
		}

		#endregion
	}
}
