using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls.Dials;
using ElbeLia.Forms;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using DesignResources = Zaldaren.Design.Properties.Resources;
using System.Collections.Generic;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command for converting shapes to dials.
	/// </summary>
	public sealed class ConvertToDialCommand : DialConversionCommand
	{
		/// <summary>
		/// The same rules decide whether the button is enabled and whether a conversion runs, so
		/// the two cannot disagree.
		/// </summary>
		private readonly DialConversionRules rules;
		internal ConvertToDialCommand()
		{
			Image = SR.GetSharedImage(SharedImages.Icon_DialTools_Convert);
			Visible = true;
			Enabled = false;

			rules = new DialConversionRules();
		}

		/// <inheritdoc />
		public override string Text => Properties.Resources.ConvertToDial;

		/// <inheritdoc />
		public override string ToolTipTitle
		{
			get { return Properties.Resources.ConvertToDialTooltip; }
		}

		/// <inheritdoc />
		protected override bool PerformConversion(List<IDialConvertible> currentConvertibleShapes)
		{
			// Checked again at execution because the selection may have changed since the last
			// update. Returning false skips the project notification and canvas resize in the base
			// class.
			if (!rules.CanConvertToDial(currentConvertibleShapes))
				return false;

			// One undo group, so converting several shapes is undone in a single step.
			using (UndoManager.BeginUndoGrouping(DesignResources.ConvertToDial))
			{
				foreach (IDialConvertible convertibleShape in currentConvertibleShapes)
				{
					convertibleShape.ConvertToDial();
				}
			}

			// manually update the tabs so that the dial tab is visible, and set the dial tab as the current tab
			if (MainForm is exMainForm efMainForm)
			{
				efMainForm.NotifyTabVisibilityChanged(true);
				efMainForm.SelectSecondaryEditingContextTab("Dial");
			}
			return true;
		}

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = rules.CanConvertToDial(GetSelectedShapesAsDialConvertibles());
		}
	}
}
