/*
 * Hosts the picture style gallery on the ribbon. Choosing a style in the gallery applies it to the
 * formatted picture as one named undo step. The command is enabled whenever a project has a
 * current slide.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonPictureStyleGallery : BaseCommand, IRibbonWidgetCommand
{
	private PictureStyleGallery gallery;

	public override string Text => string.Empty;

	public override string ToolTipTitle => string.Empty;

	/// <summary>
	/// The gallery is created on the first read, and the handler is attached only then, so it is
	/// never subscribed twice.
	/// </summary>
	public PictureStyleGallery Gallery
	{
		get
		{
			if (gallery == null)
			{
				gallery = new PictureStyleGallery
				{
					Command = this
				};
				gallery.PictureStyleSelected += gallery_PictureStyleSelected;
			}
			return gallery;
		}
	}

	public WidgetBase Widget => Gallery;

	internal RibbonPictureStyleGallery()
	{
		base.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
	}

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = BaseCommand.HasProject && ProjectProvider.CurrentSlide != null;
	}

	private void gallery_PictureStyleSelected(object sender, PictureStyleSelectedEventArgs e)
	{
		// The grouping makes the style change a single named undo step.
		using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PictureStyleTransactioName))
		{
			FormatterContext.SetPictureStyle(e.PictureStyle);
		}
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Clearing the field means a later read of Gallery builds a fresh gallery.
		if (disposing && gallery != null)
		{
			gallery.Dispose();
			gallery = null;
		}
	}
}
