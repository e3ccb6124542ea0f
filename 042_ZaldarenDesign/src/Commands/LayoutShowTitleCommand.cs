/*
 * Toggle command bound to the current slide layout's ShowTitle flag. OnUpdate derives Checked from
 * the layout. OnCheckChanged writes the new Checked value back to the layout and invalidates the
 * stage so that it redraws.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Resources;
using System;
namespace Zaldaren.Design.Commands;

public sealed class LayoutShowTitleCommand : BaseCommand
{
	internal LayoutShowTitleCommand()
	{
		Shortcut = System.Windows.Forms.Shortcut.None;
		Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;

	}

	public override string Text => Design.Properties.Resources.LayoutShowTitleCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.LayoutShowTitleCommandToolTipTitle;

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		ISlide? currentSlide = ProjectProvider.CurrentSlide;

		// The property pattern requires a current slide with a non-null Layout; Stage must also
		// exist, because OnCheckChanged calls Invalidate on it.
		Enabled = View == Views.Slide && HasProject && currentSlide is { Layout: not null, } && Stage is not null;
		Visible = true;

		if (currentSlide is not null)
		{
			ILayout? layout = currentSlide.Layout as ILayout;
			// Checked is true only when the command is enabled and the layout is an ILayout whose
			// ShowTitle is set; a layout of another type shows as unchecked.
			Checked = Enabled && layout is not null && layout.ShowTitle;
		}
		else
		{
			Checked = false;
		}
	}

	/// <summary>
	/// A layout that is not an ILayout is left untouched, so toggling has no effect on it.
	/// </summary>
	protected override void OnCheckChanged(EventArgs e)
	{
		if (View == Views.Slide && ProjectProvider.CurrentSlide is not null)
		{
			if (ProjectProvider.CurrentSlide.Layout is ILayout layout)
			{
				layout.ShowTitle = Checked;
				Stage.Invalidate();	
			}			
		}
	}


}
