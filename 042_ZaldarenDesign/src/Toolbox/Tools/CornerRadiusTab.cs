/*
 * Formatting tab that hosts a rounded-corners dialog control inside an ElementHostEx that fills
 * the tab. Each time new appearances arrive, the tab enables itself and refreshes the dialog's
 * options.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

namespace Zaldaren.Design.Toolbox.Tools
{
	public class CornerRadiusTab : ToolTab
	{
		private readonly RoundedCornersDialogControl roundedCornersDialogControl;
		private IContainer components;
		private Zaldaren.Windows.Forms.ElementHostEx elementHost;

		public CornerRadiusTab()
		{
			InitializeComponent();

			// The child is built here, after InitializeComponent has created elementHost, and is
			// then assigned to it.
			this.roundedCornersDialogControl = new RoundedCornersDialogControl();
			this.roundedCornersDialogControl.InitializeComponent();

			this.elementHost.Child = roundedCornersDialogControl;
		}

		/// <inheritdoc/>
		public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
		{
			base.SetAppearances(appearances);

			// Enabled only when shapes are selected and rounded corners are supported.
			Enabled = (FormatterContext.Shapes.Any() && FormatterContext.SupportsRoundedCorners);

			// The options are refreshed even when the tab has just been disabled.
			this.roundedCornersDialogControl.RefreshOptions(FormatterContext.SupportsRoundedCorners);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.elementHost = new Zaldaren.Windows.Forms.ElementHostEx();
			this.SuspendLayout();
			// 
			// elementHost
			// 
			this.labelDescription.AccessibleName = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(0, 28);
			this.labelDescription.Text = "";
			this.elementHost.Location = new System.Drawing.Point(0, 0);
			this.elementHost.Name = "elementHost";
			this.elementHost.Dock = DockStyle.Fill;
			this.elementHost.TabIndex = 2;
			this.Controls.Add(this.elementHost);
			// 
			// CornerRadiusTab
			// 
			this.Name = "CornerRadiusTab";
			this.Controls.SetChildIndex(this.labelDescription, 0);
			this.Controls.SetChildIndex(this.elementHost, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}
