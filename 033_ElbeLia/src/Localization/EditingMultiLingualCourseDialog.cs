/*
 * Read-only help dialog about editing a multilingual course. The constructor loads localized text
 * into a rich text box and bolds fixed character ranges chosen by the current UI culture. Only a
 * Close button is shown, and clicking it closes the form.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ApplicationResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Localization
{
	public class EditingMultiLingualCourseDialog : MetroDialog
	{
		private const string English = "en-US";
		private const string Spanish = "es";
		private const string French = "fr-FR";
		private const string German = "de-DE";

		/// <summary>
		/// Maps a culture name to (start, length) pairs in the localized text; for en-US, the first
		/// pair bolds 15 characters from index 191. A culture is looked up by its exact name, so
		/// es-ES would not find the es entry.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, Tuple<int, int>[]> indicesToBold
			= new System.Collections.Generic.Dictionary<string, Tuple<int, int>[]>()
			{
				{English, new[] {Tuple.Create(191, 15), Tuple.Create(327, 13), Tuple.Create(433, 15)}},
				{Spanish, new[] {Tuple.Create(207, 16), Tuple.Create(381, 17), Tuple.Create(511, 16)}},
				{French, new[] {Tuple.Create(242, 13), Tuple.Create(427, 18), Tuple.Create(595, 11)}},
				{German, new[] {Tuple.Create(247, 12), Tuple.Create(383, 14), Tuple.Create(512, 24)}},
			};

		public EditingMultiLingualCourseDialog()
		{
			this.InitializeComponent();

			this.HelpLinkText = ApplicationResources.LearnMoreCaps;
			this.ShowHelpLink = true;
			// The dialog only informs, so the Cancel button is hidden and OK serves as Close.
			this.cancelButton.Visible = false;

			// Text
			this.richTextBoxEx1.ReadOnly = true;
			this.richTextBoxEx1.ForeColor = MetroTheme.ColorTable.LabelForeColor;
			// The text must be loaded before the bolding loop, because the ranges index into this
			// exact string.
			this.richTextBoxEx1.Text = ApplicationResources.HowToEditMultiLingualFileText;

			// A culture with no entry keeps the text unbolded.
			if (this.indicesToBold.TryGetValue(CultureInfo.CurrentUICulture.Name, out var indices))
			{
				foreach (var toBold in indices)
				{
					this.richTextBoxEx1.Select(toBold.Item1, toBold.Item2);
					using (var boldFont = new System.Drawing.Font(this.richTextBoxEx1.Font, System.Drawing.FontStyle.Bold))
						this.richTextBoxEx1.SelectionFont = boldFont;
					// Collapses the selection to the start so that no range is left highlighted.
					this.richTextBoxEx1.Select(0, 0);
				}
			}
		}

		#region Protected Methods

		protected override Zaldaren.InProductContentId? InProductContentId => Zaldaren.InProductContentId.Content76_HowToEdit;

		#endregion

		#region Event Handlers

		void okButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes designer components before the base form releases its own resources.
			if (disposing && (this.components != null)) this.components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private Zaldaren.Windows.Forms.Spelling.TransparentRichTextBoxEx richTextBoxEx1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.richTextBoxEx1 = new Zaldaren.Windows.Forms.Spelling.TransparentRichTextBoxEx();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bottomPanel
			// 
			this.bottomPanel.AccessibleName = "bottomPanel";
			this.bottomPanel.Location = new System.Drawing.Point(0, 326);
			this.bottomPanel.Size = new System.Drawing.Size(534, 69);
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleName = "cancelButton";
			this.cancelButton.Enabled = false;
			this.cancelButton.Location = new System.Drawing.Point(417, 18);
			// 
			// okButton
			// 
			this.okButton.AccessibleName = "okButton";
			this.okButton.Location = new System.Drawing.Point(304, 18);
			this.okButton.Size = new System.Drawing.Size(100, 36);
			this.okButton.Text = Properties.Resources.Close;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// learnMoreLabel
			// 
			this.learnMoreLabel.AccessibleName = "learnMoreLabel";
			// 
			// richTextBoxEx1
			// 
			this.richTextBoxEx1.Autofit = Zaldaren.Model.Text.TextAutofit.None;
			this.richTextBoxEx1.AutoWordSelection = true;
			this.richTextBoxEx1.Location = new System.Drawing.Point(24, 24);
			this.richTextBoxEx1.Margin = new System.Windows.Forms.Padding(24, 3, 24, 3);
			this.richTextBoxEx1.SpellCheckEnabled = true;
			this.richTextBoxEx1.Name = "richTextBoxEx1";
			this.richTextBoxEx1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.richTextBoxEx1.Size = new System.Drawing.Size(492, 302);
			this.richTextBoxEx1.TabIndex = 4;
			this.richTextBoxEx1.Text = "";
			this.richTextBoxEx1.VerticalAlignment = Zaldaren.Enums.VerticalAlign.Top;
			// 
			// EditingMultiLingualCourseDialog
			// 
			this.ClientSize = new System.Drawing.Size(534, 395);
			this.Controls.Add(this.richTextBoxEx1);
			this.Name = "EditingMultiLingualCourseDialog";
			this.Text = Properties.Resources.HowToEditMultiLingualFileTitle;
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.richTextBoxEx1, 0);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
