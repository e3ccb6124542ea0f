/*
 * Update-action selector for dials. It feeds every selected dial to the base command and names
 * each action with the dial-specific description lookup.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;
using System;
using System.Collections.Generic;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to update the dial update action.
	/// </summary>
	public class RibbonDialUpdateActionCommand : RibbonDraggableControlUpdateActionCommand
	{
		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return Properties.Resources.DialUpdateAction; }
		}

		/// <inheritdoc />
		protected override IEnumerable<IUpdateActionControl> UpdateActionControls
		{
			// Passes all selected dials, not just one, so a change applies to each of them.
			get { return exFormatterContext.SelectedDials; }
		}

		/// <inheritdoc />
		protected override Func<DraggableControlUpdateAction, string> UpdateActionDescriptionLookup
		{
			// A method group that turns each update action into its display text.
			get { return DialUpdateActionInfo.GetDescription; }
		}
	}
}
