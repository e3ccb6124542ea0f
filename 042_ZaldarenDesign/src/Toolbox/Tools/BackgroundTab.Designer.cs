using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Toolbox.Tools
{
    using Resources = Zaldaren.Design.Properties.Resources;

	public sealed class BackgroundTab : FillTab
	{
		private IContainer components = null;

		public BackgroundTab()
		{
			InitializeComponent();
			TransactionName = Resources.Background;

			// The position of the first one
			_top = radioButtonNoFill.Top;
			// The difference in height between radio buttons
			_height = radioButtonSolidFill.Top - _top;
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
			var resources = new ComponentResourceManager(typeof(BackgroundTab));
			checkBoxHideBackgroundGraphics = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
			SuspendLayout();
			resources.ApplyResources(radioButtonGradientFill, "radioButtonGradientFill");
			resources.ApplyResources(radioButtonSolidFill, "radioButtonSolidFill");
			resources.ApplyResources(radioButtonNoFill, "radioButtonNoFill");
			resources.ApplyResources(radioButtonPictureFill, "radioButtonPictureFill");
			resources.ApplyResources(radioButtonSlideFill, "radioButtonSlideFill");
			resources.ApplyResources(gradientBase, "gradientBase");
			resources.ApplyResources(textureBase, "textureBase");
			resources.ApplyResources(radioButtonPatternFill, "radioButtonPatternFill");

			resources.ApplyResources(checkBoxHideBackgroundGraphics, "checkBoxHideBackgroundGraphics");
			checkBoxHideBackgroundGraphics.Name = "checkBoxHideBackgroundGraphics";
			checkBoxHideBackgroundGraphics.CheckStateChanged += checkBoxHideBackgroundGraphics_CheckStateChanged;

			resources.ApplyResources(this, "$this");
			Controls.Add(checkBoxHideBackgroundGraphics);
			Name = "BackgroundTab";
			Controls.SetChildIndex(radioButtonPatternFill, 0);
			Controls.SetChildIndex(radioButtonPictureFill, 0);
			Controls.SetChildIndex(radioButtonGradientFill, 0);
			Controls.SetChildIndex(radioButtonSolidFill, 0);
			Controls.SetChildIndex(radioButtonNoFill, 0);
			Controls.SetChildIndex(radioButtonSlideFill, 0);
			Controls.SetChildIndex(labelDescription, 0);
			Controls.SetChildIndex(checkBoxHideBackgroundGraphics, 0);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
		private Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxHideBackgroundGraphics;
		private readonly int _top;
		private readonly int _height;
		private bool updating;

		/// <inheritdoc/>
		public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
		{
			base.SetAppearances(appearances);

			bool enabled = appearances != null && appearances.Count > 0;

			updating = true;
			try
			{
				var hide = HideBackgroundGraphics;
				checkBoxHideBackgroundGraphics.Enabled = enabled;
				checkBoxHideBackgroundGraphics.CheckState = hide == BoolState.False ? CheckState.Unchecked : (hide == BoolState.True ? CheckState.Checked : CheckState.Indeterminate);

				checkBoxHideBackgroundGraphics.SendToBack();

				if (enabled)
				{
					var slide = ProjectProvider.CurrentSlide;
					if (slide != null && !slide.CanHideBackgroundGraphics)
					{
						checkBoxHideBackgroundGraphics.Enabled = false;
						checkBoxHideBackgroundGraphics.CheckState = CheckState.Indeterminate;
					}
				}
			}
			finally
			{
				updating = false;
			}

			var noFillSupport = FormatterContext.SupportsEffect(appearances, VisualEffect.NoFill);
			var noFillVisible = noFillSupport != BoolState.False;
			radioButtonNoFill.Visible = noFillVisible;
			radioButtonNoFill.Enabled = enabled && noFillSupport != BoolState.False;

			radioButtonSlideFill.Visible = false;

			gradientBase.checkBoxRotate.Visible = false;
			textureBase.checkBoxRotate.Visible = false;

			// Rearrange the radio buttons
			var position = _top;
			if(noFillVisible == true)
			{
				radioButtonNoFill.Top = position;
				position += _height;
			}
			radioButtonSolidFill.Top = position;
			position += _height;
			radioButtonGradientFill.Top = position;
			position += _height;
			radioButtonPictureFill.Top = position;
			position += _height;
			radioButtonPatternFill.Top = position;
			position += _height;
			checkBoxHideBackgroundGraphics.Top = position;
		}

		/// <summary>
		/// Gets / sets the HideBackgroundGraphics flag on the current slide(s).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static BoolState HideBackgroundGraphics
		{
			get
			{
				var slides = FormatterContext.Slides;
				return slides == null ? BoolState.Indeterminate : slides.Select(slide => slide.HideBackgroundGraphics ? BoolState.True : BoolState.False).GetConsistentValue(BoolState.Indeterminate);
			}
			set
			{
				var slides = FormatterContext.Slides;
				if (slides != null && value != BoolState.Indeterminate)
				{
					using (var group = UndoManager.BeginUndoGrouping(Resources.Background, null))
					{
						foreach (var slide in slides)
						{
							group.Add(slide);
							slide.HideBackgroundGraphics = (value == BoolState.True);
						}
					}
				}
				Command.GetCommand("HideBackgroundGraphics").Update(null);
			}
		}

		private void checkBoxHideBackgroundGraphics_CheckStateChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				HideBackgroundGraphics = checkBoxHideBackgroundGraphics.Checked ? BoolState.True : BoolState.False;
			}
		}
	}
}
